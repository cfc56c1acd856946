using System;
using UnityEngine;

/// <summary>
/// A manifest snippet with {0}-style placeholders; SetValues fills them from the kept format, so it
/// can be filled again with other keys.
/// </summary>
[Serializable]
public class AndroidManifestElement
{
    [SerializeField]
    private AndroidManifestParent parent;
    [SerializeField]
    private string format;
    [SerializeField]
    private string text;

    public AndroidManifestElement(AndroidManifestParent parent, string format)
    {
        this.parent = parent;
        this.format = format;
        text = format;
    }

    public AndroidManifestParent Parent
    {
        get
        {
            return parent;
        }
    }

    public string Text
    {
        get
        {
            return text;
        }
    }

    public void SetValues(params string[] values)
    {
        text = string.Format(format, values);
    }
}
