using UnityEngine;
/// <summary>
/// 新手引导提示框
/// </summary>
public class TeacherMessage
{



}
