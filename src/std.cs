using System.Runtime.InteropServices;

// The C++ standard library's types that Module1 reaches by pointer, sized to the offsets it uses (x86 layout).
namespace std {
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct x {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct w {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct bj {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct bl {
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
    internal struct v {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ab {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct bh {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct bn {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct bt {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct bv {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct _Container_base {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Iterator_base {
    }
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
