/*
 * Exception type that carries only a message and adds no data.
 */
using System;

namespace TELVOTROExceptions
{
    public class NotSortableException : Exception
    {
        public NotSortableException(string message) : base(message)
        {
        }
    }
}
