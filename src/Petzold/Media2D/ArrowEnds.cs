/*
 * Flags for which line ends get arrowheads; Both is Start plus End.
 */
using System;
using System.Windows;

namespace Petzold.Media2D 
{
    [Flags]
    public enum ArrowEnds
    {
        None = 0,
        Start = 0x1,
        End = 0x2,
        Both = 0x3
    }
}
