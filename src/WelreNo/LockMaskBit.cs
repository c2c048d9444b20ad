using System;

namespace WelreNo
{
    /// <summary>
    /// The bits a LockMask can hold; handlers sharing a LockMask claim them to keep from acting at
    /// the same time.
    /// </summary>
    [Flags]
    public enum LockMaskBit
    {
        Bit0 = 1 << 0,
        Bit1 = 1 << 1,
        Bit2 = 1 << 2,
        Bit3 = 1 << 3,
        Bit4 = 1 << 4,
        Bit5 = 1 << 5,
        Bit6 = 1 << 6,
        Bit7 = 1 << 7,
    }
}
