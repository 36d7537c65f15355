/*
 * Declares SetTargetPointer, which accepts a list of target RectTransforms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeacherPointer
{

    public void SetTargetPointer(List<RectTransform> targetTransforms)
    {

    }

}
