// log4net reads its section of the configuration file when the first logger is made, which Main
// does only after it has set the property that the log file name needs.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("WuLiMa.Tests")]
