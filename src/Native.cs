using System.Runtime.InteropServices;

// The C++ runtime's support types and the engine's debugger interface, as Module1 reaches them by pointer.
namespace CrtImplementationDetails {
    internal static class Progress {
        internal enum State {
            NotStarted,
            Started,
            Completed
        }
    }
    // Starts with its error-message handle, a StringRoot.
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct LanguageSupport {
    }
    internal class ThisModule {
    }
}

// Handle slots of 4 bytes: a string (StringRoot), a boxed nint (IntPtrRoot), a DebugClient (ClientRoot).
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct StringRoot {
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IntPtrRoot {
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ClientRoot {
}
/// <summary>
/// Two pointers on x86: the exception record and the context.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _EXCEPTION_POINTERS {
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _s__ThrowInfo {
}

/// <summary>
/// Passed as the variable's kind when a variable starts; the tests show that a value outside these
/// is refused.
/// </summary>
internal enum EWmeDebuggerVariableType {
    Global = 0,
    Script = 1,
    Scope = 2
}
// Each interface is its table of function pointers; each table has only the slots that are called.
internal unsafe struct IWmeDebugClient {
    internal void** Vtable;
}
// Slots: AttachClient, DetachClient.
internal unsafe struct IWmeDebugServer {
    internal void** Vtable;
}
// Slot: DbgGetFilename.
internal unsafe struct IWmeDebugScript {
    internal void** Vtable;
}
// Slot: DbgGetValString.
internal unsafe struct IWmeDebugProp {
    internal void** Vtable;
}
// The client object: its IWmeDebugClient table first, the handle of its DebugClient at offset 8.
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct CDebugClient {
    /// <summary>
    /// Offsets are read directly by native code, so moving a field breaks the lookup of the
    /// DebugClient handle.
    /// </summary>
    [FieldOffset(0)]
    internal void** Vtable;
    [FieldOffset(8)]
    internal ClientRoot Client;
}
