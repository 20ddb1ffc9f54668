using System;

namespace WuLiServer.LicenceFile {
    public enum LicFileState {
        LICENCE_OK,
        NO_LICENCE_FILE,
        LICENCE_FILE_INVALID,
        LICENCE_EXPIRED
    }

    /// <summary>
    /// The state of the kept licence file; other than LICENCE_OK, Exception says why.
    /// </summary>
    public class LicFileStateContainer {
        public LicFileStateContainer(LicFileState state, Exception exception) {
            State = state;
            Exception = exception;
        }

        public LicFileState State { get; }
        public Exception Exception { get; }
    }

    public class LicFileExpiryInformation {
        public LicFileExpiryInformation(TimeSpan expiryTimeSpan, bool isValid) {
            ExpiryTimeSpan = expiryTimeSpan;
            IsValid = isValid;
        }

        /// <summary>
        /// The time left until the licence ends; TimeSpan.MaxValue for an unlimited licence.
        /// </summary>
        public TimeSpan ExpiryTimeSpan { get; }
        public bool IsValid { get; }
    }
}
