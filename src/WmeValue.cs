using System;

namespace wme_console {
    // A value of the engine: its native ID, its name and its value as text, read through the value's table.
    internal class WmeValue {
        internal readonly IntPtr NativeID;
        internal readonly string Name;
        internal string Value;
        internal unsafe WmeValue(IWmeDebugProp* value, sbyte* name) {
            NativeID = new IntPtr(value);
            Name = (name == null) ? null : new string(name);
            Value = new string(((delegate*<IWmeDebugProp*, sbyte*>)value->Vtable[0])(value));
        }
        internal unsafe WmeValue(IWmeDebugProp* value) : this(value, null) {
        }
    }
}
