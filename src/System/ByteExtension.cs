using System;

namespace System
{
    public static class ByteExtension
    {
        /// <summary>
        /// Conversions are delegated to whoever subscribes here. With no subscriber, the methods
        /// that rely on it throw InvalidOperationException.
        /// </summary>
        [Obsolete()]
        public static event EventHandler<ByteExtensionEventArgs> Convert;

        [Obsolete()]
        public static void FromByteArray<T>(this byte[] bytearray, ref T obj) where T : struct
        {
            // The byte[] constructor is chosen here, so a subscriber is expected to fill
            // TypedObject.
            var arg = new ByteExtensionEventArgs(typeof(T), bytearray);
            RaiseConvert(arg);
            if(arg.TypedObject == null)
            {
                throw new InvalidOperationException();
            }
            // The unboxing cast throws InvalidCastException if the subscriber stored a different
            // type.
            obj = (T)arg.TypedObject;
        }

        /// <summary>
        /// Returns 1 if bit in specified position is set,
        /// otherwise returns 0
        /// </summary>
        /// <param name="value"></param>
        /// <param name="bitNumber"></param>
        /// <returns></returns>
        public static int GetBit(this byte value, int bitNumber)
        {
            // Bit 0 is the least significant bit.
            return value.IsBitSet(bitNumber) ? 1 : 0;
        }

        /// <summary>
        /// Gets all set bits from value as new value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">from 0 to 7</param>
        /// <param name="length">from 0 to 7</param>
        /// <returns></returns>
        public static byte GetBits(this byte value, int index, int length)
        {
            // Extracts bits index through index+length-1 and moves them to bit 0. index+length
            // must not exceed 8, and length 8 yields 0. Example: 0xB6 (1011 0110) with index 2 and
            // length 3 gives msb 3 and lsb 5. Shifting left and truncating gives 0xB0, and
            // shifting right by 5 gives 5 (binary 101).
            int msb = 8 - (index + length);
            int lsb = msb + index;
            
            // The inner byte cast drops the bits above index+length before the right shift.
            return (byte)((byte)(value << msb) >> lsb);
        }

        /// <summary>
        /// Returns high 4 bits
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte GetHighNibble(this byte value)
        {
            // Example: 0xB6 gives 0x0B.
            return (byte)((value >> 4) & 0xFF);
        }

        /// <summary>
        /// Returns low 4 bits
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte GetLowNibble(this byte value)
        {
            // Example: 0xB6 gives 0x06.
            return (byte)(value & 0x0F);
        }

        /// <summary>
        /// Returns true if bit in specified position is set
        /// </summary>
        /// <param name="value"></param>
        /// <param name="bitNumber"></param>
        /// <returns></returns>
        public static bool IsBitSet(this byte value, int bitNumber)
        {
            // bitNumber is expected to be in the range 0 to 7; higher bits of a byte read as
            // clear.
            return ((value >> bitNumber) & 1) != 0;
        }

        [Obsolete()]
        private static void RaiseConvert(ByteExtensionEventArgs e)
        {
            // The local copy prevents a concurrent unsubscribe between the null check and the call
            // from causing a NullReferenceException. The sender is null because the event is
            // static.
            EventHandler<ByteExtensionEventArgs> handler = Convert;
            handler?.Invoke(null, e);
        }

        /// <summary>
        /// Sets or clears specified bit in byte
        /// </summary>
        /// <param name="value"></param>
        /// <param name="bitNumber"></param>
        /// <param name="high">true set bit, false clear bit</param>
        /// <returns></returns>
        public static byte SetBit(this byte value, int bitNumber, bool high)
        {
            // Example: SetBit(0x0F, 1, false) gives 0x0D, and SetBit(0x00, 7, true) gives 0x80.
            if (high == false)
            {
                return (byte)(value & ~(1 << bitNumber));
            }
            return (byte)(value | (1 << bitNumber));
        }

        /// <summary>
        /// Returns new subarray
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            // A length of 0 returns an empty array. A range running past the end of data makes
            // Array.Copy throw.
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// Converts generic struct to byte array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        [Obsolete()]
        public static byte[] ToByteArray<T>(this T obj) where T : struct
        {
            // obj is a struct, so the object constructor is chosen here and a subscriber is
            // expected to fill ByteArray.
            var arg = new ByteExtensionEventArgs(typeof(T), obj);
            RaiseConvert(arg);
            if (arg.ByteArray == null)
            {
                throw new InvalidOperationException();
            }
            return arg.ByteArray;
        }

        /// <summary>
        /// Carries one conversion direction at a time: the constructor sets the source side, and a
        /// subscriber fills the other.
        /// </summary>
        public class ByteExtensionEventArgs : EventArgs
        {
            public ByteExtensionEventArgs(Type type, byte[] byteArray)
            {
                Type = type;
                ByteArray = byteArray;
            }

            public ByteExtensionEventArgs(Type type, object typedObject)
            {
                Type = type;
                TypedObject = typedObject;
            }
            public byte[] ByteArray { get; set; }

            public Type Type { get; }

            public object TypedObject { get; set; }
        }
    }
}
