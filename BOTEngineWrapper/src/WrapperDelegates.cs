/*
 * Signatures the engine's notifications are called through: each takes the registration's context
 * pointer and that notification's record by reference.
 */
using System;

namespace BOTEngineWrapper
{
    /// <summary>
    /// Engine callbacks, registered through CallerWrapper.SetNotifyFunction as function pointers.
    /// </summary>
    public delegate void NotifyFunctionTaskEndDelegate(IntPtr callbackContext, ref TaskEnd_Interop notifyData);

    public delegate void NotifyFunctionTaskExceptionDelegate(IntPtr callbackContext, ref TaskException_Interop notifyData);

    public delegate void NotifyFunctionDiscSpanDelegate(IntPtr callbackContext, ref DiscSpan_Interop notifyData);

    public delegate void NotifyFunctionDiscEraseDelegate(IntPtr callbackContext, ref DiscErase_Interop notifyData);
}
