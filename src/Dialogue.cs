/*
 * Inspector-editable dialogue data: a side flag and sentences shown in order.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public bool UseLeftDialogueBox = false;
    [TextArea(3, 10)]
    public string[] Sentences;
}
