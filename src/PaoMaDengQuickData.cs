/*
 * Holds one preset entry's id, title and content, filled by ChatConfig.
 */
using UnityEngine;

public class PaoMaDengQuickData
{
    public int id = 0;
    public string title = string.Empty;
    public string content = string.Empty;
}
