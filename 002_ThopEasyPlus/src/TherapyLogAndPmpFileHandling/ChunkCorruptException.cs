/*
 * Exception and error-kind types for therapy log files. ChunkCorruptException derives from
 * TherapyLogFileException, so a catch of the base type also handles it. ErrorType only nests the
 * ErrorTypes enum, and ErrorText has no members.
 */
using System;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class TherapyLogFileException : Exception
    {
        public TherapyLogFileException(string text)
            : base(text)
        {
        }
    }

    public class ErrorType
    {
        public enum ErrorTypes
        {
            /// <summary>
            /// Each value is numbered explicitly, so reordering the members does not change their
            /// numbers.
            /// </summary>
            UnknownSignature = 0,
            CrcError = 1,
            LengthError = 2,
            MultipleTherapies = 3,
            FutureTime = 4,
            ImpossibleData = 5
        }
    }

    /// <summary>
    /// Key of a validation error's text, beside ErrorType.
    /// </summary>
    public class ErrorText
    {
    }

    public class ChunkCorruptException : TherapyLogFileException
    {
        public ChunkCorruptException(String text) : base(text)
        {
        }
    }
}
