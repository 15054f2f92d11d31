/*
 * Holds an integer scale factor, shift count and offset, with no checks.
 */
using System;

namespace DALNOVAN.Calc
{
  class XC4ScaleParam
  {
    public Int32 ScaleFactor { get; set; }
    public Int32 ShiftNum { get; set; }
    public Int32 Offset { get; set; }
  }
}
