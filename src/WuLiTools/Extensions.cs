using System;
using System.Collections.Generic;

namespace WuLiTools.Extensions {
    public static class ExceptionExtensions {
        /// <summary>
        /// The message of the exception and of each inner exception, outermost first.
        /// </summary>
        public static IEnumerable<string> GetMessageStack(this Exception exception) {
            for (Exception exc = exception; exc != null; exc = exc.InnerException) {
                yield return exc.Message;
            }
        }
    }
}
