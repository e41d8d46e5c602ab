/*
 * Holds an unsigned id and a list of INotifier objects, starting empty.
 */
using System.Collections.Generic;

public class Register
{
    public uint resId;
    public List<INotifier> notifiers = new List<INotifier>();
}
