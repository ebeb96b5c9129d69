/// <summary>
/// Callback signatures with no result: none, a Pebble, or one or two arguments.
/// </summary>
public delegate void VoidDelegate();

public delegate void PebbleDelegate(Pebble pebble);

public delegate void TemplateDelegate<T>(T arg);

public delegate void TemplateDelegate<T1, T2>(T1 arg1, T2 arg2);
