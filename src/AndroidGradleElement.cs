using System;
using UnityEngine;

/// <summary>
/// One line of the gradle file and the block it belongs to.
/// </summary>
[Serializable]
public class AndroidGradleElement
{
    [SerializeField]
    private TagInfo tag;

    public AndroidGradleElement(AndroidGradleTagType type, string text)
    {
        tag.type = type;
        tag.text = text;
    }

    public AndroidGradleTagType Type
    {
        get
        {
            return tag.type;
        }
    }

    public string Text
    {
        get
        {
            return tag.text;
        }
    }
}
