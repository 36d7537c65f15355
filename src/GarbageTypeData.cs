/*
 * Serializable pairing of a GarbageType value with a Color.
 */
using UnityEngine;

[System.Serializable]
public struct GarbageTypeData
{
    public GarbageType garbageType;
    public Color garbageColor;
}
