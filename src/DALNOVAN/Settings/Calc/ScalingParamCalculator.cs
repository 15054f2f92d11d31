/*
 * Approximates a scale factor by an integer ScaleFactor and a shift count ShiftNum, so that
 * ScaleFactor / 2^ShiftNum is close to the target. Scale tries shifts 0 to 30 and records each
 * candidate whose error stays within the maximum limit. Once a candidate reaches the minimum
 * limit, it picks the newest recorded candidate on the requested side of the target. AutoScale
 * repeats this with loosened limits until Scale succeeds. The results stay in the fields until the
 * next successful call.
 */
using System.Collections.Generic;

namespace DALNOVAN.Settings.Calc
{
    class ScalingParamCalculator
    {
        /// <summary>
        /// This is the last rounded candidate tried by Scale, which is not necessarily the chosen
        /// ScaleFactor.
        /// </summary>
        int _roundedCalcedScaleFactor;
        double _maxRelErr;
        double _minRelErr;

        int _scaleFactor;
        int _shiftNum;

        /// <summary>
        /// ScaleFactor of ScalingParam
        /// </summary>
        public int ScaleFactor
        {
            get { return _scaleFactor; }
        }
        /// <summary>
        /// ShiftNum of ScalingParam
        /// </summary>
        public int ShiftNum
        {
            get { return _shiftNum; }
        }
        /// <summary>
        /// Additional minimum relative error
        /// </summary>
        public double MinRelErr
        {
            get { return _minRelErr; }
        }
        /// <summary>
        /// Additional maximum relative error
        /// </summary>
        public double MaxRelErr
        {
            get { return _maxRelErr; }
        }

        public ScalingParamCalculator()
        {
            // By default a candidate must be within 9e-11 to be recorded, and within 1e-11 to stop
            // the search.
            SetReletiveErrRange(9e-11, 1e-11);
        }

        public void SetReletiveErrRange(double max, double min)
        {
            if (max < 0.0)
            {
                throw new System.ArgumentOutOfRangeException("max < 0");
            }

            if (min < 0.0)
            {
                throw new System.ArgumentOutOfRangeException("min < 0");
            }

            if (max < min)
            {
                throw new System.ArgumentException("max < min");
            }

            _maxRelErr = max;
            _minRelErr = min;
        }

        public bool Scale(double targetScaleFactor, bool upscale)
        {
            return Scale(targetScaleFactor, _maxRelErr, _minRelErr, upscale);
        }

        public bool AutoScale(double targetScaleFactor, bool upscale)
        {
            // Each retry widens both limits tenfold, keeping their ratio; the loop never ends if
            // Scale keeps failing.
            while (Scale(targetScaleFactor, _maxRelErr, _minRelErr, upscale) == false)
            {
                SetReletiveErrRange(_maxRelErr * 10, _minRelErr * 10);
            }

            // Reports whether the last tried candidate is nonzero. A target of 0 succeeds at shift
            // 0 with ScaleFactor 0, so this returns false.
            return _roundedCalcedScaleFactor != 0;
        }

        bool Scale(double targetScaleFactor, double maxRelErr, double minRelErr, bool upscale)
        {
            if (maxRelErr < 0.0)
            {
                throw new System.ArgumentOutOfRangeException("maxRelErr < 0");
            }

            if (minRelErr < 0.0)
            {
                throw new System.ArgumentOutOfRangeException("minRelErr < 0");
            }

            if (maxRelErr < minRelErr)
            {
                throw new System.ArgumentException("maxRelErr < minRelErr");
            }

            List<double> relErrs = new List<double>();
            List<int> roundedCalcedScaleFactors = new List<int>();
            List<int> shiftNums = new List<int>();

            // The sign is dropped, so −0.5 scales like 0.5.
            targetScaleFactor = System.Math.Abs(targetScaleFactor);

            for (int shift = 0; shift < 31; shift++ )
            {
                double calcedScaleFactor = targetScaleFactor * (1 << shift);
                // The rounded value must fit an int, and larger shifts only make it grow, so the
                // search stops here.
                if (calcedScaleFactor > + 2.147483647E+09)
                {
                    // overflow int32 range
                    break;
                }

                _roundedCalcedScaleFactor = (int)System.Math.Round(calcedScaleFactor, 0, System.MidpointRounding.AwayFromZero);
                double scalingFactor = (double)_roundedCalcedScaleFactor / (double)(1 << shift);

                // The difference between target and approximation is divided by 100 before it is
                // compared with the limits. It is positive when the approximation is below the
                // target.
                double relErr = (targetScaleFactor - scalingFactor) / 100; // Make it smaller
                if (System.Math.Abs(relErr) <= maxRelErr)
                {
                    // Add for next iteration to get smaller relErr
                    relErrs.Add(relErr);
                    roundedCalcedScaleFactors.Add(_roundedCalcedScaleFactor);
                    shiftNums.Add(shift);
                }

                if (System.Math.Abs(relErr) <= minRelErr)
                {
                    int index = -1;
                    for (int i = relErrs.Count - 1; i >= 0; i-- )
                    {
                        if (upscale)
                        {
                            // Upscale wants an approximation at or above the target, and otherwise
                            // at or below. The newest such candidate has the largest shift.
                            if (relErrs[i] <= 0.0)
                            {
                                index = i;
                                break;
                            }
                        }
                        else
                        {
                            if (relErrs[i] >= 0.0)
                            {
                                index = i;
                                break;
                            }
                        }
                    }
                    
                    // If no recorded candidate is on the requested side, the search goes on with
                    // larger shifts.
                    if (index >= 0)
                    {
                        // For example, take target 0.5. Shift 0 rounds 0.5 away from zero to 1, an
                        // error of −0.005, which is too big. Shift 1 gives exactly 1/2, an error
                        // of 0, so ScaleFactor is 1 and ShiftNum is 1.
                        _scaleFactor = roundedCalcedScaleFactors[index];
                        _shiftNum = shiftNums[index];
                        return true;
                    }
                }
            }

            // Can not reach limit of _minRelErr
            return false;
        }

    }
}
