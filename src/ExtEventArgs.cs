/*
 * Event arguments that carry a string verb and any object as content; both can be set after
 * construction.
 */
using System;

public class ExtEventArgs : EventArgs
{
    public ExtEventArgs(string verb, object content)
    {
        Content = content;
        Verb = verb;
    }

    public ExtEventArgs()
    {
    }

    public object Content
    {
        get;
        set;
    }

    public string Verb
    {
        get;
        set;
    }
}
