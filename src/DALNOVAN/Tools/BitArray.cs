/*
 * Provides a fixed-size bit set stored in bytes, with bit 0 as the lowest bit of byte 0, plus a
 * comparer that orders COM port names so that their trailing numbers compare numerically. The
 * indexer checks positions against NumBits, while GetByte and SetByte check against the byte
 * count, so padding bits in the last byte can be reached only byte-wise. Assigning ByteArray
 * replaces the storage and resets NumBits to eight bits per byte.
 */
using System;
using System.Collections.Generic;

namespace DALNOVAN.Tools
    {
    ///////////////////////////////////////////////////////////////////////////////
    //
    // This class emulates a System.Collections.BitArray class.
    // 
    // 
    public sealed class BitArray
        {
        private byte[] _byteArray;
        private int _numBits;

        public BitArray (int numBits)
            {
            if (numBits <= 0)
                throw new ArgumentOutOfRangeException ("numBits", numBits.ToString(), "numBits must by > 0");

            _numBits = numBits;
            // (numBits + 7) / 8 rounds up to whole bytes: 10 bits need 2 bytes, 16 need 2, 17 need
            // 3.
            _byteArray = new byte[(_numBits + 7) / 8];
            }

        public bool this[int bitPos]
            {
            get
                {
                if (bitPos < 0 || bitPos >= _numBits)
                    throw new ArgumentOutOfRangeException ("bitPos");
                // Bit 10 lives in byte 10 / 8 = 1 under the mask 1 << (10 % 8) = 0x04.
                return (_byteArray[bitPos / 8] & (1 << bitPos % 8)) != 0;
                }

            set
                {
                if (bitPos < 0 || bitPos >= _numBits)
                    throw new ArgumentOutOfRangeException ("bitPos");
                if (value)
                    {
                    _byteArray[bitPos / 8] = (byte) (_byteArray[bitPos / 8] | (1 << (bitPos % 8)));
                    }
                else
                    {
                    // Clearing ANDs the byte with the inverted mask; the cast back to byte drops
                    // the upper bits that ~ sets in the int result.
                    _byteArray[bitPos / 8] = (byte) (_byteArray[bitPos / 8] & ~(1 << (bitPos % 8)));
                    }
                }
            }

        public byte[] ByteArray
            {
            get
                {
                // Returns the internal array itself, so writes through it change this instance's
                // bits directly.
                return _byteArray;
                }

            set
                {
                _byteArray = value;
                // A 3-byte array gives NumBits 24 whatever size the constructor was given, so the
                // indexer then accepts positions 0 to 23.
                _numBits = _byteArray.Length * 8;
                }
            }

        public int NumBits 
            {
            get
                {
                return _numBits;
                }
            }
        public byte GetByte (int bytePos)
            {
            if (bytePos < 0 || bytePos >= _byteArray.Length)
                throw new ArgumentOutOfRangeException ("bytePos");
            return _byteArray[bytePos];
            }

        public void SetByte (int bytePos, byte value)
            {
            if (bytePos < 0 || bytePos >= _byteArray.Length)
                throw new ArgumentOutOfRangeException ("bytePos");
            _byteArray[bytePos] = value;
            }

        public void Clear ()
            {
            // Zeroes every byte but keeps the array length and NumBits.
            Array.Clear (_byteArray, 0, _byteArray.Length);
            }

        }


    /////////////////////////////////////////////////////////////////////////////
    //
    // Special comparer used to sort list of com ports.
    // Numbers must be sorted numerically not as strings, otherwise COM10 would come before COM3.
    // Number from left are taken only.
    //
    //
    internal class ComPortComparer : IComparer<string>
        {
        /// <summary>
        /// Compares character by character up to the first difference. If both characters there are
        /// digits and each string's trailing digit run starts at that index, the two numbers are
        /// compared as integers; otherwise the characters are compared. "COM3" and "COM10" differ
        /// at index 3, where the runs "3" and "10" start, so the result is 3 - 10 = -7. "COM12" and
        /// "COM13" differ at index 4, inside the runs, so the plain character comparison decides.
        /// </summary>
        public int Compare (string x, string y)
            {
            if (x == null)
                throw new ArgumentNullException ("x");
            if (y == null)
                throw new ArgumentNullException ("y");

            if (x.Length == 0 && y.Length == 0)
                return 0;

            int numDigitsX = NumberDigits (x);
            int numDigitsY = NumberDigits (y);

            int i = 0;
            for (; i < x.Length; i++)
                {
                // x still has characters after matching all of y, so the longer x sorts after y.
                if (i >= y.Length)
                    return 1;

                char c1 = x[i];
                char c2 = y[i];
                int compResult = c1.CompareTo(c2);

                if (compResult == 0)
                    continue;

                int iVal1;
                int iVal2;
                if (int.TryParse (c1.ToString(), out iVal1) && int.TryParse (c2.ToString(), out iVal2))
                    {
                    // both characters are numbers
                    if (i + numDigitsX == x.Length && i + numDigitsY == y.Length)
                        {
                        // no post digit followed the numbers, so we do a numeric compare
                        int.TryParse (x.Substring(i, numDigitsX), out iVal1);
                        int.TryParse (y.Substring(i, numDigitsY), out iVal2);
                        return iVal1 - iVal2;
                        }
                        else
                        {
                        // assume its not a com id, so we do a string compare
                        return compResult;
                        }
                    }
                    else
                    {
                    // both characters are not numbers, so  we do a string compare
                    return compResult;
                    }
                }

            // x ran out while y still has characters, so x is a prefix of y and sorts first;
            // reaching the end of both means they are equal.
            if (i < y.Length)
                return -1;

            return 0;
            }

        /// <summary>
        /// Counts digits from the end back to the first non-digit: "COM10" gives 2, "COM" and "A1B"
        /// give 0, and "42" gives 2.
        /// </summary>
        private int NumberDigits (string value)
            {
            if (value == null)
                throw new ArgumentOutOfRangeException ("value");

            int digits = 0;

            for (int i = value.Length - 1; i >= 0; i--)
                {
                int iVal;
                if (!int.TryParse (value.Substring(i, 1), out iVal))
                // found a char, which is not a digit.
                    break;
                digits++;
                }

            return digits;
            }
        }
    }
