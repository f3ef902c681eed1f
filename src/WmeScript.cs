using System;

namespace wme_console {
    // A script of the engine: its native ID and its file name, read through the script's table.
    internal class WmeScript {
        internal readonly IntPtr NativeID;
        internal readonly string Filename;
        internal unsafe WmeScript(IWmeDebugScript* script) {
            NativeID = new IntPtr(script);
            Filename = new string(((delegate*<IWmeDebugScript*, sbyte*>)script->Vtable[0])(script));
        }
    }
}
