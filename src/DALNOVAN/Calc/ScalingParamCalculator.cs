/*
 * Approximates the magnitude of a scale factor as an integer divided by a power of two, giving
 * ScaleFactor and ShiftNum. The private Scale tries shifts 0 to 30 and collects the shifts whose
 * error is within the max bound. It stops at the first shift within the min bound that has a
 * collected candidate of the wanted sign. AutoScale repeats this, widening the bounds tenfold
 * after each failure.
 */
using System;
using System.Collections.Generic;

namespace DALNOVAN.Calc
{
  class ScalingParamCalculator
  {
    #region private field
    private Int32 _roundedCalcedScaleFactor;
    private double _maxRelErr;
    private double _minRelErr;
    private Int32 _scaleFactor;
    private Int32 _shiftNum;

    #endregion

    #region public field

    public Int32 ScaleFactor
    {
      get { return _scaleFactor; }
    }
    public Int32 ShiftNum
    {
      get { return _shiftNum; }
    }

    public double MinRelErr
    {
      get { return _minRelErr; }
    }
    public double MaxRelErr
    {
      get { return _maxRelErr; }
    }
    #endregion

    public ScalingParamCalculator()
    {
      // These are the default bounds; SetReletiveErrRange requires that min does not exceed max.
      SetReletiveErrRange(9e-11, 1e-11);
    }

    public void SetReletiveErrRange(double max, double min)
    {
      if (max < 0.0)
        throw new ArgumentOutOfRangeException("max < 0");
      if (min < 0.0)
        throw new ArgumentOutOfRangeException("min < 0");
      if (max < min)
        throw new ArgumentException("max < min");

      _maxRelErr = max;
      _minRelErr = min;
    }

    public bool Scale(double targetScaleFactor, bool upscale)
    {
      return Scale(targetScaleFactor, _maxRelErr, _minRelErr, upscale);
    }

    public bool AutoScale(double targetScaleFactor, bool upscale)
    {
      // A larger magnitude overflows Int32 at every shift, so no pass could succeed.
      if (Math.Abs(targetScaleFactor) > (double)Int32.MaxValue)
        return false;

      while(!Scale(targetScaleFactor, _maxRelErr, _minRelErr, upscale))
      {
        // Each failed pass widens both bounds tenfold, keeping their ratio. The loop ends only
        // when Scale succeeds.
        SetReletiveErrRange(_maxRelErr * 10.0, _minRelErr * 10.0);
      }

      // Success is judged on the rounded value at the stopping shift, which can differ from the
      // chosen ScaleFactor.
      return _roundedCalcedScaleFactor != 0; 
    }

    private bool Scale(double targetScaleFactor, double maxRelErr, double minRelErr, bool upscale)
    {
      if(maxRelErr < 0.0)
        throw new ArgumentOutOfRangeException("maxRelErr < 0");
      if(minRelErr < 0.0)
        throw new ArgumentOutOfRangeException("minRelErr < 0");
      if(maxRelErr < minRelErr)
        throw new ArgumentException("maxRelErr < minRelErr");

      List<double> workList = new List<double>();
      List<Int32> workRoudedScaleFactorList = new List<Int32>();
      List<Int32> workShift = new List<Int32>();

      // Only the magnitude is approximated; the sign is dropped.
      targetScaleFactor = Math.Abs(targetScaleFactor);

      for(Int32 shift=0; shift<31; shift++)
      {
        double calcedScaleFactor = targetScaleFactor * (1<<shift);
        // Skipping keeps the later Int32 cast in range.
        if(calcedScaleFactor > (double)Int32.MaxValue)
          continue;

        _roundedCalcedScaleFactor = (Int32)Math.Round(calcedScaleFactor, 0, MidpointRounding.AwayFromZero);

        double roundedAdjustedScaleFactor = (double)_roundedCalcedScaleFactor / (double)(1<<shift);

        // This is the difference divided by 100. For example, with target 0.3 and shift 2, 1.2
        // rounds to 1, 1/4 = 0.25, and the error is 0.0005. A positive value means the
        // approximation is below the target.
        double relErr = (targetScaleFactor - roundedAdjustedScaleFactor) / 100.0;
        
        if (Math.Abs(relErr) <= maxRelErr)
        {
          workList.Add(relErr);
          workRoudedScaleFactorList.Add(_roundedCalcedScaleFactor);
          workShift.Add(shift);
        }

        // A shift within the tighter bound ends the search if a candidate gathered so far has the
        // wanted sign; otherwise the search goes on with the next shift.
        if(Math.Abs(relErr) <= minRelErr)
        {
          Int32 optimumListIndex = -1;
          // Scanning from the newest candidate picks the largest qualifying shift. Upscale wants
          // the approximation at or above the target; otherwise it must be at or below.
          for (Int32 i = workList.Count - 1; i >= 0; i--)
          {
            if (upscale)
            {
              if (workList[i] <= 0.0)
              {
                optimumListIndex = i;
                break;
              }
            }
            else
            {
              if (workList[i] >= 0.0)
              {
                optimumListIndex = i;
                break;
              }
            }
          }

          if(optimumListIndex >= 0)
          {
            // Results change only on success, so a failed pass keeps the previous values.
            _scaleFactor = workRoudedScaleFactorList[optimumListIndex];
            _shiftNum = workShift[optimumListIndex];
            return true;
          }
        }
      }

      // Reached when no shift up to 30 met the tighter bound with a matching candidate.
      return false;
    }
  }
}
