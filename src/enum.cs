/// <summary>
/// Shared enums; TeacherType's numbers are what Teacher casts each guide step's TYPE into.
/// </summary>
public enum Edirection
{
    Forward,
    Back
}

public enum LevelType
{
    Normal = 0,
    Boss = 1
}

public enum TeacherType
{
    Message = 1,
    Click = 2,
    Point = 3,
    Picture = 4
}

public enum TimingState
{
    Start = 1,
    Timing = 2,
    End = 3,
    Stop = 4
}
