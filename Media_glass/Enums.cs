/*
 * Option sets for aspect ratio, snapshot frame size and repeat mode, each numbered explicitly from
 * zero.
 */
using System.Windows.Controls;

namespace Media_glass
{
    public enum Resolution
    {
        Original = 0,
        FourToThree = 1,
        SixteenToNine = 2,
        Anamorphic = 3,
    }

    public enum CaptureFrameSize
    {
        Original = 0,
        WhatYouSee = 1,
    }

    public enum Repeat
    {
        All = 0,
        One = 1,
        Off = 2,
        Random = 3,
    }
}
