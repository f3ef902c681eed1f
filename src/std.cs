/*
 * Each type is an opaque block. StructLayout's Size gives sizeof and pointer steps the C++ size,
 * and with no fields C# code can reach nothing inside a block, only pass its address.
 */
using System.Runtime.InteropServices;

// The C++ standard library's types that Module1 reaches by pointer, sized to the offsets it uses (x86 layout).
namespace std {
    /// <summary>
    /// The @ lets the keyword string name this type; std.@string is a type separate from
    /// System.String.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct @string {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct wstring {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct _String_val {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct _WString_val {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct exception {
    }
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct logic_error {
    }
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct runtime_error {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct vector {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct _Vector_iterator {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct _Vector_const_iterator {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct allocator {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Wrap_alloc {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct pointer {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct _Container_base {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Iterator_base {
    }
    /// <summary>
    /// The tags have no Size; an empty C# struct still takes one byte.
    /// </summary>
    internal struct random_access_iterator_tag {
    }
    internal struct _Nonscalar_ptr_iterator_tag {
    }
    internal struct _Undefined_move_tag {
    }
    internal struct _Unchanged_checked_iterator_base_type_tag {
    }
    internal struct forward_iterator_tag {
    }
    internal struct _Range_checked_iterator_tag {
    }
}
