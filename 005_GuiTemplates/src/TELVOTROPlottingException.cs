/*
 * Exception type for plotting errors that carries only a message.
 */
using System;

namespace GuiTemplates {
    public class TELVOTROPlottingException : Exception {
        public TELVOTROPlottingException(string message) : base(message) {
        }
    }
}
