namespace WuLiTools.Application {
    /// <summary>
    /// What the whole process shares: its launch arguments and the event broker through which the
    /// back end publishes to the window.
    /// </summary>
    public static class ApplicationContext {
        public static LaunchArgs ApplicationLaunchArgs { get; set; } = new LaunchArgs(new string[0], false);

        /// <summary>
        /// With -DEBUG the service runs inside the window's process.
        /// </summary>
        public static bool IsDebug {
            get { return ApplicationLaunchArgs.Debug; }
        }

        public static Appccelerate.EventBroker.EventBroker ApplicationEventBroker { get; } = new Appccelerate.EventBroker.EventBroker();
    }
}
