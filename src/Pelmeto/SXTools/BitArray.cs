using System;

namespace Pelmeto.SXTools
{
    /// <summary>
    /// Compact representation of a bit array using the full bits of each byte.
    /// </summary>
    public sealed class BitArray
    {
        #region Fields
        /// <summary>
        /// Bit n lives in byte n / 8 at mask 1 &lt;&lt; (n % 8), so bit 0 is the lowest bit of byte
        /// 0; bit 10 is mask 0x04 in byte 1.
        /// </summary>
        private byte[] _byteArray;
        /// <summary>
        /// Can be smaller than _byteArray.Length * 8; the unused high bits of the last byte are
        /// outside the indexer's range.
        /// </summary>
        private int _numBits;
        #endregion

        #region Konstruktor

        /// <summary>
        /// Construct a BitArray of the exact same size in bits.
        /// </summary>
        /// <param name="numBits">Number of bits this array should contain. Must be >0.</param>
        public BitArray(int numBits)
        {
            // Zero is rejected as well, so every array built by this constructor holds at least
            // one byte.
            if (numBits <= 0)
            {
                throw new ArgumentOutOfRangeException("numBits", numBits.ToString(),
                                                      "numBits must by > 0");
            }

            // Example: 10 bits gives (10 + 7) / 8 = 2 bytes, 16 bits gives exactly 2, 17 gives 3.
            _numBits = numBits;
            // round up so we always get the bits that are not part of a full Byte
            _byteArray = new byte[(_numBits + 7) / 8];
        }
        #endregion

        #region Properties

        /// <summary>
        /// Getter will return the bit at specified position,
        /// Setter will set the value of the bit at the specified position.
        /// </summary>
        /// <param name="bitPos">Position of the Bit to get/set.</param>
        /// <returns>The bit (true/false)</returns>
        /// <exception cref="System.ArgumentException">Thrown when bitPos is out of range.</exception>
        public bool this[int bitPos]
        {
            get
            {
                // The check uses _numBits, not the byte length, so padding bits in the last byte
                // cannot be reached by index.
                if (bitPos < 0 || bitPos >= _numBits)
                {
                    throw new ArgumentOutOfRangeException("bitPos");
                }
                return ((_byteArray[bitPos / 8] & (0x01 << (bitPos % 8))) != 0);
            }

            set
            {
                if (bitPos < 0 || bitPos >= _numBits)
                {
                    throw new ArgumentOutOfRangeException("bitPos");
                }
                if (value)
                {
                    // The shift binds tighter than the OR, so only the target bit is raised; the
                    // cast back to byte is needed because the expression is int.
                    _byteArray[bitPos / 8] = (byte)(_byteArray[bitPos / 8] | 0x01 << (bitPos % 8));
                }
                else
                {
                    // Clears one bit by ANDing with the inverted mask; all other bits of the byte
                    // stay as they were.
                    _byteArray[bitPos / 8] = (byte)(_byteArray[bitPos / 8] & ~(0x01 << (bitPos % 8)));
                }
            }
        }

        /// <summary>
        /// Getter returns the entire byte array of this container. The length of the array is the
        /// number of bits rounded up in a way that we return only full bytes.
        /// So if the number of bits is not a multiple of 8 the last byte will be incomplete.
        /// Use GetByte() and SetByte() to work directly with the bytes.
        /// 
        /// Setter will overwrite the inner array. IMPORTANT: The NumBits property will also be set 
        /// to the size of this array in bits. Exceeding not used bits won't be reset so use this with care. 
        /// Use Clear() to clear the container before overwriting.
        /// </summary>
        public byte[] ByteArray
        {
            get
            {
                return _byteArray;
            }
            set
            {
                // A null value throws on the next line after the field was already replaced,
                // leaving the object inconsistent.
                _byteArray = value;
                // NumBits becomes a multiple of 8, so a 10-bit array given a 2-byte array now
                // reports 16 bits.
                _numBits = _byteArray.Length * 8;
            }
        }

        /// <summary>
        /// Read-only property. Returns the number of bits in this container.
        /// Set in constructor.
        /// </summary>
        public int NumBits
        {
            get
            {
                return _numBits;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the specified byte by its position.
        /// </summary>
        /// <param name="bytePos">Position of the byte to get.</param>
        /// <returns>The byte at the specified position</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when bytePos is out of range.</exception>
        public byte GetByte(int bytePos)
        {
            if (bytePos < 0 || bytePos >= _byteArray.Length)
            {
                throw new ArgumentOutOfRangeException("bytePos");
            }
            return _byteArray[bytePos];
        }

        /// <summary>
        /// Sets the specified byte to the specified position.
        /// </summary>
        /// <param name="bytePos">Position of the byte to set.</param>
        /// <param name="value">The value for the byte.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when bytePos is out of range.</exception>
        public void SetByte(int bytePos, byte value)
        {
            if (bytePos < 0 || bytePos >= _byteArray.Length)
            {
                throw new ArgumentOutOfRangeException("bytePos");
            }
            _byteArray[bytePos] = value;
        }

        /// <summary>
        /// Clear the whole container. All bits will be set to false.
        /// </summary>
        public void Clear()
        {
            // Also clears padding bits, because it works on whole bytes.
            Array.Clear(_byteArray, 0, _byteArray.Length);
        }
        #endregion
    }
}
