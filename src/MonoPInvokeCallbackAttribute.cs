using System;

/// <summary>
/// Mark a static method as callable from unmanaged code, which will allow
/// it to be invoked on iOS/tvOS devices by the Mono->IL2CPP code stripper
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// The type argument is not stored. Only the attribute's presence on a method matters.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type)
    {

    }
}
