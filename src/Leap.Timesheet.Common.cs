using Keyoti.RapidSpell;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Plugin;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Deployment.Application;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.Serialization.Configuration;

namespace Leap.Timesheet.Common
{
    #region Cryptography
    /// <summary>
    /// This class can be used to do encrypt and decrypt a string
    /// </summary>
    public static class Cryptography
    {

        // Dicrete key values required for Encryption and Decryption
        private static byte[] _key;
        private static byte[] _iv;
        private static byte[] Key
        {
            get
            {
                if (_key == null)
                {
                    _key = GetKey();
                }
                return _key;
            }
        }

        private static byte[] IV
        {
            get
            {
                if (_iv == null)
                {
                    _iv = GetIV();
                }
                return _iv;
            }
        }

        /// <summary>
        /// The Encrypt function of this class will take a string as an input
        /// and return an encrypted string to the calling function
        /// </summary>
        /// <param name="num">Number to be encrypted</param>
        /// <returns>Encrypted number</returns>
        public static string Encrypt(string num)
        {
            SymmetricAlgorithm Algo = SymmetricAlgorithm.Create();
            ICryptoTransform trans = Algo.CreateEncryptor(Key, IV);

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, trans, CryptoStreamMode.Write);

            UTF8Encoding ae = new UTF8Encoding();
            byte[] buffer = ae.GetBytes(num);
            cs.Write(buffer, 0, buffer.Length);
            cs.Close();

            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// The Decrypt method of this class accepts an encrypted string
        /// and creates a decrypted value for the same and returns to the 
        /// calling function
        /// </summary>
        /// <param name="number">Encrypted number</param>
        /// <returns>Decrypted String</returns>
        public static string Decrypt(string number)
        {
            SymmetricAlgorithm sa = SymmetricAlgorithm.Create();
            ICryptoTransform ct = sa.CreateDecryptor(GetKey(), GetIV());
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(Convert.FromBase64String(number), 0, Convert.FromBase64String(number).Length);
            cs.Close();
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(ms.ToArray());
        }

        /// <summary>
        /// This method will return the discrete key 
        /// This function will be used both from Encrypt
        /// and Decrypt function
        /// </summary>
        /// <returns></returns>
        private static byte[] GetKey()
        {
            string sSalt = "Salt";
            ASCIIEncoding encoding = new ASCIIEncoding();
            PasswordDeriveBytes pdb = new PasswordDeriveBytes("Password", encoding.GetBytes(sSalt));

            return pdb.GetBytes(32);
        }

        /// <summary>
        /// This method will return the discrete initializing vector 
        /// This function will be used both from Encrypt
        /// and Decrypt function
        /// </summary>
        /// <returns></returns>
        private static byte[] GetIV()
        {
            string sSalt = "DiffSalt";
            ASCIIEncoding encoding = new ASCIIEncoding();
            PasswordDeriveBytes pdb = new PasswordDeriveBytes("DiffPassword", encoding.GetBytes(sSalt));

            return pdb.GetBytes(16);
        }
    }
    #endregion

    #region Endpoint
    /// <summary>    
    /// This class will contain all the properties of an Endpoint
    /// which are required while communicating across WCF services. 
    /// </summary>      
    /// <Date>
    /// $Date:: 20/08/09 10:30                                 $
    /// </Date>                
    public sealed class Endpoint
    {
        #region Global Variable(s)

        //2.key, to set the ServerName.
        private string _serverName = string.Empty;

        //3.key, to set the PortNumber.
        private int _portNumber = -1;

        //4.value, to set the EndpointType.
        private EndpointType _endpointType;

        //5.value, to set the Binding of the service.
        private System.ServiceModel.Channels.Binding _binding;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// This is the overloaded constructor which will set the values
        /// from the parameters passed to the private variables
        /// </summary>
        /// <param name="serverName">Server Name</param>
        /// <param name="portNumber">Port Address</param>
        /// <param name="selectedEndpointType">Endpoint Type          
        /// </param>
        public Endpoint(string serverName, int portNumber,
EndpointType selectedEndpointType)
        {
            _endpointType = selectedEndpointType;
            _serverName = serverName;
            _portNumber = portNumber;

            switch (selectedEndpointType)
            {
                case EndpointType.NET_TCP:
                    CreateNetTcpBinding();

                    break;

                case EndpointType.HTTP:
                    CreateBasicHttpBinding();

                    break;

                case EndpointType.HTTPS:
                    throw new ArgumentException("Endpoint type is not supported");

                default:
                    throw new ArgumentException("Endpoint type is not supported");
            }
        }

        /// <summary>
        /// This is an overloaded constructor which will set all
        /// the values derived from its parameters
        /// </summary>
        /// <param name="sServerName">Server Name</param>
        /// <param name="iPortNumber">Port Address</param>
        /// <param name="SelectedBinding">Binding</param>
        public Endpoint(string sServerName, int iPortNumber, System.ServiceModel.Channels.Binding SelectedBinding)
        {
            _binding = SelectedBinding;

            string sName = _binding.GetType().Name;

            _serverName = sServerName;
            _portNumber = iPortNumber;

            switch (sName)
            {
                case "BasicHttpBinding":
                    _endpointType = EndpointType.HTTP;
                    break;

                case "NetTcpBinding":
                    _endpointType = EndpointType.NET_TCP;
                    break;

                default:
                    throw new ArgumentException("The binding is not supported.");
            }
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// This method will create BasicHttpBinding with proper security mode
        /// and readerquota
        /// </summary>
        private void CreateBasicHttpBinding()
        {
            BasicHttpBinding httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.None);

            httpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;

            httpBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Windows;

            XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();

            readerQuotas.MaxArrayLength = 4194304;
            readerQuotas.MaxBytesPerRead = 4194304;
            readerQuotas.MaxDepth = 4194304;
            readerQuotas.MaxStringContentLength = 4194304;
            readerQuotas.MaxNameTableCharCount = 4194304;

            httpBinding.ReaderQuotas = readerQuotas;

            httpBinding.MaxReceivedMessageSize = 4194304;

            _binding = httpBinding;
        }

        /// <summary>
        /// This method will create NetTcpBinding with proper security mode
        /// and readerquota
        /// </summary>
        private void CreateNetTcpBinding()
        {
            NetTcpBinding tcpBinding = new NetTcpBinding(SecurityMode.None);

            tcpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;

            tcpBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;

            XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();

            readerQuotas.MaxArrayLength = 4194304;
            readerQuotas.MaxBytesPerRead = 4194304;
            readerQuotas.MaxDepth = 4194304;
            readerQuotas.MaxStringContentLength = 4194304;
            readerQuotas.MaxNameTableCharCount = 4194304;

            tcpBinding.ReaderQuotas = readerQuotas;

            tcpBinding.MaxReceivedMessageSize = 4194304;

            _binding = tcpBinding;
        }


        #endregion

        #region Property(s)

        /// <summary>
        /// Gets or sets the Server Name
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        /// <summary>
        /// Gets or sets the Port Number
        /// </summary>
        public int PortNumber
        {
            get { return _portNumber; }
            set { _portNumber = value; }
        }

        /// <summary>
        /// Gets or sets the enum - EndpointType
        /// </summary>
        public EndpointType TypeOfEndpoint
        {
            get { return _endpointType; }
            set { _endpointType = value; }
        }

        /// <summary>
        /// Gets the endpoint binding
        /// </summary>
        public System.ServiceModel.Channels.Binding EndpointBinding
        {
            get { return _binding; }
        }

        #endregion
    }
    #endregion

    #region FileLogger

    /// <summary>
    /// This class provides Methods to log messages into the specified file.
    /// </summary>
    /// <Date>
    /// $Date:: 12/07/10 17:30                                 $
    /// </Date>
    public class FileLogger
    {
        private const string FileName = "Debug_log_";
        private const string Search_Key = "Debug_log_*";
        private static string m_filePath = string.Empty;
        private static string APP_DIR = GeneralUtilities.ApplicationDataDirectory;

        /// <summary>
        /// This function accepts the string and appends it to the end of the log file with the time stamp and new line operator
        /// </summary>
        /// <param name="msg">String to be logged</param>
        public static void LogDebug(string msg)
        {
            m_filePath = APP_DIR + "\\" + FileName + System.DateTime.Now.ToString("ddMMyyyy") + ".txt";
            Write(msg);

        }

        private static void Write(string msg)
        {
            using (System.IO.TextWriter tw = new System.IO.StreamWriter(m_filePath, true))
            {
                tw.WriteLine(string.Format("{0} - {1}", System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt"), msg));
                tw.Flush();
                tw.Close();
            }
        }

        /// <summary>
        /// This function checks the number of days N and removes all files in the 
        /// application data directory that have a file name that are older that Max days
        /// </summary>
        /// <param name="days">max days</param>
        public static void ClearFilesOlderThan(int days)
        {
            string[] lstFiles = System.IO.Directory.GetFiles(APP_DIR, Search_Key, System.IO.SearchOption.TopDirectoryOnly);
            System.DateTime dtCurr = System.DateTime.Now;
            for (int i = 0; i < lstFiles.Length; i++)
            {
                string strFilePath = lstFiles[i];
                if (!string.IsNullOrEmpty(strFilePath))
                {
                    if (System.IO.File.Exists(strFilePath))
                    {
                        System.DateTime dtCreationDate = System.IO.File.GetCreationTime(strFilePath);
                        if ((dtCurr.Subtract(dtCreationDate).Days) > days)
                        {
                            try
                            {
                                System.IO.File.Delete(strFilePath);
                            }
                            catch
                            {
                                // Doing nothing, this is for debugging
                                // No harm if this information is not recorded
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region IServiceCallback
    /// <summary>
    /// This is an abstract class used for WCF notification services
    /// </summary>
    public abstract class IServiceCallback
    {
        private static IServiceCallback _callback;

        /// <summary>
        /// Protected constructor
        /// </summary>
        protected IServiceCallback()
        {
        }

        /// <summary>
        ///Abstract method
        /// </summary>
        /// <param name="request"></param>
        public abstract void Callback(string request);

        /// <summary>
        /// Property used to set the call back handler
        /// </summary>
        public static IServiceCallback CallbackHandler
        {
            get 
            {
                return _callback;
            }
            set 
            {
                _callback = value;
            }
        }

    }
    #endregion

    /// <summary>
    /// This class encapsulates all the logging mechanism
    /// </summary>
    internal static class Logger
    {
        private static readonly ILog _logger = LogManager.GetLogger("Leap.Timesheet ... ");
        private static bool _isConfigured = false;

        public static ILog Log
        {
            get { return _logger; }
        }

        public static bool ChangeLogFileName(string AppenderName, string NewFilename)
        {
            // Reading IsConfigured configures log4net on first use, as every logging member does,
            // so the appender exists even when the log file is switched before anything is logged.
            if (!IsConfigured)
            {
                return false;
            }

            ILoggerRepository rep = LogManager.GetRepository();

            foreach (IAppender appender in rep.GetAppenders())
            {
                if (appender.Name.CompareTo(AppenderName) == 0 && appender is FileAppender)
                {
                    FileAppender fa = (FileAppender)appender;
                    fa.File = NewFilename;
                    fa.ActivateOptions();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method reads the xml configuration and sets all values
        /// defined in that xml file in memory
        /// </summary>
        /// <date>Oct 30, 2006</date>
        private static void Configure()
        {
            XmlConfigurator.Configure();
        }

        private static bool IsConfigured
        {
            get
            {
                if (!_isConfigured)
                {
                    Configure();
                    _isConfigured = true;
                }

                return _isConfigured;
            }
        }

        /// <summary>
        /// This method writes a Debug message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="errMsg">Message to be written</param>
        public static void LogDebug(string errMsg)
        {
            if (!string.IsNullOrEmpty(errMsg) && IsConfigured)
            {
                _logger.Debug(errMsg);
            }
        }

        /// <summary>
        /// This method writes a Debug message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="ex">Exception to be logged</param>
        public static void LogDebug(Exception ex)
        {
            if (IsConfigured && ex != null)
            {
                string errMsg = "Error Message: " + ex.Message + Environment.NewLine;
                string stackTrace = "Stack Trace: " + ex.StackTrace + Environment.NewLine;

                _logger.Debug(errMsg + stackTrace);
            }
        }

        /// <summary>
        /// This method writes a Info message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="msg">Message to be written</param>
        public static void LogInfo(string msg)
        {
            if (!string.IsNullOrEmpty(msg) && IsConfigured)
            {
                _logger.Info(msg);
            }
        }

        /// <summary>
        /// This method writes an Error message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="sErrorMessage">Message to be written</param>
        public static void LogError(string sErrorMessage)
        {
            if (!string.IsNullOrEmpty(sErrorMessage) && IsConfigured)
            {
                _logger.Error(sErrorMessage);
            }
        }

        /// <summary>
        /// This method writes an Error message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="errMsg">Message to be written</param>
        /// <param name="ex">Exception to be logged</param>
        public static void LogError(string errMsg, Exception ex)
        {
            if (!string.IsNullOrEmpty(errMsg) && ex != null && IsConfigured)
            {
                _logger.Error(errMsg, ex);
            }
        }

        /// <summary>
        /// This method writes a Warning message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="wrnMsg">Message to be written</param>
        public static void LogWarning(string wrnMsg)
        {
            if (!string.IsNullOrEmpty(wrnMsg) && IsConfigured)
            {
                _logger.Warn(wrnMsg);
            }
        }

        /// <summary>
        /// This method writes a Fatal message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="faMsg">Message to be written</param>
        public static void LogFatal(string faMsg)
        {
            if (!string.IsNullOrEmpty(faMsg) && IsConfigured)
            {
                _logger.Fatal(faMsg);
            }
        }

        /// <summary>
        /// This method writes a Warning message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="wrnMsg">Message to be written</param>
        /// <param name="ex">Exception to be logged</param>
        public static void LogWarning(string wrnMsg, Exception ex)
        {
            if (!string.IsNullOrEmpty(wrnMsg) && ex != null && IsConfigured)
            {
                _logger.Warn(wrnMsg, ex);
            }
        }

        /// <summary>
        /// This method writes a Fatal message to the log file specified in the Log4Net
        /// XML configuration file.
        /// </summary>
        /// <param name="faMsg">Message to be written</param>
        /// <param name="ex">Exception to be logged</param>
        public static void LogFatal(string faMsg, Exception ex)
        {
            if (!string.IsNullOrEmpty(faMsg) && ex != null && IsConfigured)
            {
                _logger.Fatal(faMsg, ex);
            }
        }
    }

    #region LogHelper
    /// <summary>
    /// Helper class with wrapper functions for standard, formatted logging.
    /// </summary>
    public static class LogHelper
    {
        #region Variable(s)

        private const string LOG_ITEM = "<LogItem> \n " +
                                            " <DateTime>{0}</DateTime> \n " +
                                            " <Type>{1}</Type> \n " +
                                            " <Message>{2}</Message> \n" +
                                            "<Exception> \n " +
                                            " <Type>{3}</Type> \n " +
                                            " <Message>{4}</Message> \n " +
                                            " <StackTrace>{5}</StackTrace> \n" +
                                            "<InnerException> \n" +
                                            " <Type>{6}</Type> \n" +
                                            " <Message>{7}</Message> \n" +
                                            "</InnerException> \n " +
                                            " </Exception> \n " +
                                            " </LogItem>";

        #endregion

        #region Error Log(s)

        /// <summary>
        /// Writes log error
        /// </summary>
        /// <param name="sErrorMessage">The exception's message to be logged</param>
        public static void LogError(string sErrorMessage)
        {
            try
            {
                string sErrorLog = BuildErrorMessage(LogType.ERROR, sErrorMessage, null);

                // Log Error
                Logger.LogError(sErrorLog);

                if (Logger.Log.IsDebugEnabled)
                {
                    FileLogger.LogDebug(sErrorMessage);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes log error
        /// </summary>
        /// <param name="ex">Exception to be logged</param>
        public static void LogError(string sErrorMessage, Exception ex)
        {
            if (ex is System.Threading.ThreadAbortException)
            {
                // we want to ignore thread abort exceptions as
                // these are insignificant and generated by Response.Redirect calls
                return;
            }

            try
            {
                string sErrorLog = BuildErrorMessage(LogType.ERROR, sErrorMessage, ex);

                // Log Error
                Logger.LogError(sErrorLog);

                if (Logger.Log.IsDebugEnabled)
                {
                    FileLogger.LogDebug(sErrorLog + "\n" + ex.Message + "\n" + ex.StackTrace);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes log error
        /// </summary>
        /// <param name="ex">Exception to be logged</param>
        public static void LogError(Exception ex)
        {
            try
            {
                string sErrorLog = BuildErrorMessage(LogType.ERROR, "Unkown error occured", ex);

                // Log Error
                Logger.LogError(sErrorLog);

                if (Logger.Log.IsDebugEnabled)
                {
                    FileLogger.LogDebug(ex.Message + "\n" + ex.StackTrace);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Info Log(s)

        /// <summary>
        /// Writes log info
        /// </summary>
        /// <param name="sMessage">Message to be written</param>
        public static void LogInfo(string sMessage)
        {
            try
            {
                string sErrorLog = string.Empty;

                sErrorLog = BuildErrorMessage(LogType.INFO, sMessage, null);

                // Log Error
                Logger.LogInfo(sErrorLog);

                if (Logger.Log.IsDebugEnabled)
                {
                    FileLogger.LogDebug(sMessage);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Fatal Log(s)

        /// <summary>
        /// Writes Fatal error
        /// </summary>
        /// <param name="sErrorMessage">The exception's message to be logged</param>
        /// <param name="ex">The exception to be logged.</param>
        public static void LogFatal(string sErrorMessage, Exception ex)
        {
            try
            {
                string sErrorLog = string.Empty;

                sErrorLog = BuildErrorMessage(LogType.FATAL, sErrorMessage, ex);

                // Log Error
                Logger.LogFatal(sErrorLog);

                if (Logger.Log.IsDebugEnabled)
                {
                    FileLogger.LogDebug(sErrorLog + "\n" + ex.Message + "\n" + ex.StackTrace);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Warning Log(s)

        /// <summary>
        /// Writes Warning log
        /// </summary>
        /// <param name="sErrorMessage">The exception's message to be logged</param>
        /// <param name="ex">The exception to be logged.</param>
        public static void LogWarning(string sErrorMessage, Exception ex)
        {
            try
            {
                string sErrorLog = string.Empty;

                sErrorLog = BuildErrorMessage(LogType.WARNINING, sErrorMessage, ex);

                // Log Error
                Logger.LogWarning(sErrorLog);

                if (Logger.Log.IsDebugEnabled)
                {
                    FileLogger.LogDebug(sErrorLog + "\n" + ex.Message + "\n" + ex.StackTrace);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes Warning log
        /// </summary>
        /// <param name="sErrorMessage">The exception's message to be logged</param>
        public static void LogWarning(string sErrorMessage)
        {

            try
            {
                string sErrorLog = string.Empty;

                sErrorLog = BuildErrorMessage(LogType.WARNINING, sErrorMessage, null);

                // Log Error
                Logger.LogWarning(sErrorLog);

                if (Logger.Log.IsDebugEnabled)
                {
                    FileLogger.LogDebug(sErrorLog);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Helper Method(s)

        /// <summary>
        /// Builds error message based on the exception type and log type
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="oMsg"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        private static string BuildErrorMessage(LogType logType, string oMsg, Exception ex)
        {
            string sErrorLog = string.Empty;

            string sError = string.Empty;
            string sType = string.Empty;
            string sMessage = string.Empty;

            string sInnterErrorLog = string.Empty;
            string sInnerType = string.Empty;
            string sInnerMessage = string.Empty;

            try
            {
                if (ex != null)
                {
                    sMessage = ex.Message;
                    sError = ex.StackTrace;

                    Type oType = ex.GetType();

                    if (oType != null)
                    {
                        sType = oType.Name;
                    }

                    if (ex.InnerException != null)
                    {
                        Exception innerError = ex.InnerException;

                        Type oInnerType = innerError.GetType();

                        if (oInnerType != null)
                        {
                            sInnerType = oInnerType.Name;
                        }

                        sInnerMessage = innerError.Message;
                    }
                }

                // Escape special characters
                oMsg = System.Security.SecurityElement.Escape(oMsg);

                sType = System.Security.SecurityElement.Escape(sType);
                sMessage = System.Security.SecurityElement.Escape(sMessage);
                sError = System.Security.SecurityElement.Escape(sError);

                sInnerType = System.Security.SecurityElement.Escape(sInnerType);
                sInnerMessage = System.Security.SecurityElement.Escape(sInnerMessage);
            }
            catch (Exception exError)
            {
                LogError("Error occured in LogHelper.BuildErrorMessage().", exError);
            }
            sErrorLog = string.Format(LOG_ITEM,
                                                    DateTime.Now.ToString(),
                                                    logType.ToString(),
                                                    oMsg,
                                                    sType,
                                                    sMessage,
                                                    sError,
                                                    sInnerType,
                                                    sInnerMessage);

            return sErrorLog;
        }

        /// <summary>
        /// Reads contents of the file, wraps it in a Log element
        /// and returns the contents back
        /// </summary>
        /// <param name="sPath">Log path</param>
        /// <returns></returns>
        public static string Read(string sPath)
        {
            string sLog = string.Empty;

            string sData = string.Empty;

            try
            {
                if (File.Exists(sPath))
                {
                    // Reads contents of the file
                    using (FileStream fileStream =
                        new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        StreamReader sReader = new StreamReader(fileStream);

                        sData = sReader.ReadToEnd();
                    }

                    if (!string.IsNullOrEmpty(sData))
                    {
                        // Read log contents
                        sLog = "<Log>" + sData + "</Log>";
                    }
                }
            }
            catch (Exception ex)
            {
                LogError("Error occured in LogHelper.Read()...", ex);
            }
            return sLog;
        }

        /// <summary>
        /// Writes log content into log file
        /// </summary>
        /// <param name="sTimesheetLogPath">Full path of the Timesheet.Log file</param>
        /// <param name="sTempLogPath">Path of the Timesheet.Log file (temporary)</param>
        /// <param name="sLog">Log content to be written</param>
        public static void Write(string sTimesheetLogPath, string sTempLogPath, string sLog)
        {
            string sErrorLog = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(sLog))
                {
                    sErrorLog = sLog.Replace("<Log>", string.Empty);
                    sErrorLog = sErrorLog.Replace("</Log>", string.Empty);
                    sErrorLog = sErrorLog.Replace("<Log />", string.Empty);
                }

                // Change filename of the log appender name to
                // create a temporary file
                Logger.ChangeLogFileName("LogFileAppender", sTempLogPath);

                // Delete Timesheet.Log if that file exixts                                
                if (File.Exists(sTimesheetLogPath))
                {
                    File.Delete(sTimesheetLogPath);
                }

                // Change filename of the log appender name to
                // Timesheet.Log
                Logger.ChangeLogFileName("LogFileAppender", sTimesheetLogPath);

                // This instance of logging is used to make Log4net
                // to auto create Timesheet.Log file automatically                
                Logger.LogError(sErrorLog);

                // Finally delete temp file and clean up the contents
                // in it since Timesheet.Log file is up-to-date
                if (File.Exists(sTempLogPath))
                {
                    File.Delete(sTempLogPath);
                }
            }
            catch (Exception ex)
            {
                LogError("Error occured in LogHelper.Write()...", ex);
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// This class will provide the interface methods for dealing with processes.
    /// </summary>
    public static class ProcessHelper
    {

        /// <summary>
        /// Returns the process name for a given partial name
        /// </summary>
        /// <param name="name">Partial name to search in the system processes</param>
        /// <returns></returns>
        public static string FindProcessByPartialName(string name)
        {

            name = name.ToUpper();
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName.ToUpper().Contains(name))
                {
                    return p.ProcessName;
                }
            }
            return null;
        }
    }

    #region ResourceHelper
    /// <summary>
    /// This class provides will help to create a resource manager for a given class
    /// </summary>
    /// <typeparam name="T">Type whose resource needs to be resolved</typeparam>
    /// <Date>
    /// $Date:: 14/12/09 09:00 $
    /// </Date>
    public class ResourceHelper<T>
    {
        private readonly System.Resources.ResourceManager _resMgr;

        /// <summary>
        /// Returns a ResourceManager for the class
        /// </summary>
        public System.Resources.ResourceManager ResourceManager
        {
            get { return _resMgr; }
        }

        /// <summary>
        /// Creates an instance of the resource manager
        /// </summary>
        /// <param name="nspace">Name of the namespace</param>
        public ResourceHelper(string nspace)
        {
            _resMgr = new System.Resources.ResourceManager(nspace, typeof(T).Assembly);
        }

        /// <summary>
        /// This method will fetch the resource based on keyName for a type
        /// </summary>
        /// <param name="name">String of the resource from which value is to be retrieven</param>
        /// <returns></returns>
        public string FetchResource(string name)
        {
            return _resMgr.GetString(name);
        }
    }
    #endregion

    #region Service
    
    /// <summary>
    /// This calls encapsulates all the required pieces of information that
    /// you need in order to host and start a new hosted wcf service.
    /// </summary>
    public sealed class Service : ServiceBase
    {
        #region Global Variable(s)

        private ServiceInfo _serviceInfo;
        private ServiceHost _serviceHost;
        private Dictionary<EndpointType, Endpoint> _lstEndpoints;
        private bool _isStarted;
        private Type _serviceType;
        private Type _serviceContractType;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Parameterized constructors for DotNetService
        /// </summary>
        /// <param name="serviceInfo"></param>
        /// <param name="endpoint"></param>
        /// <param name="serviceType"></param>
        /// <param name="contractType"></param>
        public Service(ServiceInfo serviceInfo, Endpoint endpoint, Type serviceType, Type contractType)
        {
            if (serviceInfo == null)
            {
                throw new ArgumentNullException("ServiceInfo");
            }

            if (endpoint == null)
            {
                throw new ArgumentNullException("Endpoint");
            }

            if (serviceType == null)
            {
                throw new ArgumentNullException("ServiceType");
            }

            _serviceInfo = serviceInfo;

            _lstEndpoints = new Dictionary<EndpointType, Endpoint>();

            AddEndPoint(endpoint);

            _serviceType = serviceType;

            if (contractType != null)
            {
                _serviceContractType = contractType;
            }
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// This method will start the services for the given argument
        /// values. 
        /// </summary>
        /// <param name="NewService">.NET service object</param>
        public void Start(ServiceBase NewService)
        {
            Start(NewService, true);
        }

        /// <summary>
        /// This method will start the services for the given argument
        /// values
        /// </summary>
        /// <param name="NewService"></param>
        /// <param name="bEnableDebug"></param>
        public void Start(ServiceBase NewService, bool bEnableDebug)
        {
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[]
            {
                this
            };

            if (Environment.UserInteractive && bEnableDebug)
            {
                Console.WriteLine("Starting {0} services..." + Environment.NewLine, NewService.ServiceName);
                bool hasError = false;
                int iNoOfErrors = 0;

                foreach (ServiceBase str in ServicesToRun)
                {
                    try
                    {
                        OnStart(null);
                        if (!_isStarted)
                        {
                            throw new InvalidOperationException("Failed to start the service: " + _serviceInfo.ServiceName);
                        }
                    }
                    catch (Exception exp)
                    {
                        iNoOfErrors = iNoOfErrors + 1;
                        hasError = true;
                        Console.WriteLine(exp.Message);
                    }
                }

                if (iNoOfErrors < ServicesToRun.Length)
                {
                    if (!hasError)
                    {
                        Console.WriteLine("All {0} services started...." + Environment.NewLine, NewService.ServiceName);
                    }
                    else
                    {
                        Console.WriteLine("Some {0} services end points are not started successfully. Please check the log message", NewService.ServiceName);
                    }

                    Console.WriteLine("Press any key to exit");
                    Console.ReadKey();

                    Console.WriteLine("Stopping {0} services...", NewService.ServiceName);
                    foreach (ServiceBase str in ServicesToRun)
                    {
                        try
                        {
                            OnStop();
                        }
                        catch (Exception exp)
                        {
                            Console.WriteLine(exp.Message);
                        }
                    }

                    Console.WriteLine("All {0} services stopped", NewService.ServiceName);
                }
                else
                {
                    Console.WriteLine("All {0} service end points failed to start.", NewService.ServiceName);
                }
            }
            else
            {
                foreach (ServiceBase service in ServicesToRun)
                {
                    try
                    {
                        Run(service);
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine(exp.Message);
                    }
                }
            }
        }

        protected override void OnStart(string[] args)
        {
            CleanUp();

            try
            {
                _serviceHost = new ServiceHost(_serviceType, new Uri[0]);

                // Create endpoints
                if (_lstEndpoints != null)
                {
                    for (int i = 0; i < _lstEndpoints.Count; i++)
                    {
                        KeyValuePair<EndpointType, Endpoint> ept = _lstEndpoints.ElementAt(i);

                        Endpoint endPoint = ept.Value;

                        string strURL = string.Format("{0}://{1}:{2}/{3}", StringEnum.GetStringValue(endPoint.TypeOfEndpoint),
                            endPoint.ServerName, endPoint.PortNumber.ToString(), _serviceInfo.ServiceName);

                        _serviceHost.AddServiceEndpoint(_serviceContractType, endPoint.EndpointBinding, strURL);
                    }
                }

                _serviceHost.Open();

                _isStarted = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("Failed to start the service: " + _serviceInfo.ServiceName, ex);
            }
        }

        protected override void OnStop()
        {
            try
            {
                if (_serviceHost != null)
                {
                    _serviceHost.Close();
                    _serviceHost = null;
                }

                _isStarted = false;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("Failed to stop the service: " + _serviceInfo.ServiceName, ex);
            }
            finally
            {
                CleanUp();
            }
        }

        /// <summary>
        /// This method will add the endpoint to the service host
        /// only if it is not already opened.
        /// </summary>
        /// <param name="NewEndpoint">The endpoint object</param>
        public void AddEndPoint(Endpoint NewEndpoint)
        {
            if (!_isStarted)
            {
                if (_lstEndpoints == null)
                {
                    _lstEndpoints = new Dictionary<EndpointType, Endpoint>();
                }

                if (!_lstEndpoints.ContainsKey(NewEndpoint.TypeOfEndpoint))
                {
                    _lstEndpoints.Add(NewEndpoint.TypeOfEndpoint, NewEndpoint);
                }
                else
                {
                    throw new ArgumentException("Unable to add the end point as it already exists in the list");
                }
            }
            else
            {
                throw new ApplicationException("Unable to add endpoint after the service has started.");
            }
        }

        /// <summary>
        /// This method tries to safely close the servicehost object
        /// irrespective of the state
        /// </summary>
        private void CleanUp()
        {
            try
            {
                if (_serviceHost != null)
                {
                    if (_serviceHost.State != CommunicationState.Closed)
                    {
                        _serviceHost.Close();
                    }

                    _serviceHost = null;
                    _isStarted = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("Failed to clean up service", ex);
            }
        }

        private Uri[] GetAddresses()
        {
            int iArraySize = 0;

            if (_lstEndpoints != null)
            {
                iArraySize = _lstEndpoints.Count;
            }

            Uri[] array = new Uri[iArraySize];

            for (int index = 0; index < _lstEndpoints.Count; index++)
            {
                KeyValuePair<EndpointType, Endpoint> ept = _lstEndpoints.ElementAt(index);

                Endpoint endPoint = ept.Value;

                string urlPath = string.Format("{0}://{1}:{2}/{3}", StringEnum.GetStringValue(endPoint.TypeOfEndpoint),
                            endPoint.ServerName, endPoint.PortNumber.ToString(), _serviceInfo.ServiceName);

                array[index] = new Uri(urlPath);
            }

            return array;
        }

        #endregion
    }
    #endregion

    #region ServiceInfo

    /// <summary>
    /// This class encapsulates the name of the service that needs
    /// to be hosted as service 
    /// </summary>
    public sealed class ServiceInfo
    {
        private readonly string _serviceName;

        /// <summary>
        /// Gets the service name
        /// </summary>
        public string ServiceName
        {
            get
            { return _serviceName; }
        }

        public ServiceInfo(string sServiceName)
        {
            _serviceName = sServiceName;
        }
    }
    #endregion

    #region StackTracer
    /// <summary>
    /// This class will be used to trace a stack
    /// </summary>
    /// <Date>21-07-2009</Date>
   public static class StackTracer
    {
        /// <summary>
        /// Returns the stack trace
        /// </summary>
        public static string StackTrace
        {
            get
            {
                string sStackTrace = string.Empty;

                try
                {
                    System.Diagnostics.StackTrace stacktrace = new System.Diagnostics.StackTrace(1, true);
                    StackFrame[] frames = stacktrace.GetFrames();

                    if (frames != null)
                    {
                        if (frames.Count() > 0)
                        {
                            for (int index = (frames.Length - 1); index >= 0; index--)
                            {
                                StackFrame frame = frames.ElementAt(index);
                                sStackTrace += frame.ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("Error occurred in stack tracer", ex);
                }

                return sStackTrace;
            }
        }
    }
    #endregion

    #region StringEnum
    /// <summary>
    /// This class serves as a helper class for string value
    /// </summary>
    /// <Date>Jun 9, 2006</Date>
    public static class StringEnum
    {
        /// <summary>
        /// This method will return the string value for the enum given
        /// as input
        /// </summary>
        /// <param name="value">Enum value</param>
        /// <returns>string value</returns>
        /// <Date>Jun 9, 2006</Date>
        public static string GetStringValue(this Enum value)
        {
            string output = null;

            Type type = value.GetType();

            System.Reflection.FieldInfo fi = type.GetField(value.ToString());

            StringValueAttribute[] attrs =
               fi.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];

            if (attrs.Length > 0)
            {
                output = attrs[0].StringValue;
            }

            return output;
        }
    }
    #endregion

    #region StringValueAttribute
    /// <summary>
    /// This attribute is used to represent a string value
    /// for a value in an enum.
    /// </summary>
    /// <Date>Jun 9, 2006</Date>
    public class StringValueAttribute : Attribute
    {
        /// <summary>
        /// This field will be used to hold setter and getter methods.
        /// </summary>
        private readonly string _stringValue;

        /// <summary>
        /// Gets StringValue
        /// </summary>
        public string StringValue
        {
            get { return _stringValue; }
        }

        public StringValueAttribute(string value)
        {
            _stringValue = value;
        }
    }
    #endregion

    #region XmlHelper
    public class XmlDeserializationException : Exception
    {
        private readonly byte[] _buffer;
        private readonly Type _targetType;

        public XmlDeserializationException(byte[] buffer, Type type)
            : base("Error Deserialising " + type.Name)
        {
            _buffer = buffer;
            _targetType = type;
        }

        public byte[] Buffer
        {
            get { return _buffer; }
        }

        public Type TargetType
        {
            get { return _targetType; }
        }
    }
    /// <summary>
    /// This class will be used to serialize and deserialize xml
    /// </summary>
    /// <Date>21-07-2009</Date>
    public static class XmlHelper
    {
        #region Method(s)

        /// <summary>
        /// This method is used to xml buffer to type
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="buffer">The byte buffer for xml</param>
        /// <returns></returns>
        public static T Deserialize<T>(byte[] buffer)
        {
            try
            {

                MemoryStream memStream = new MemoryStream(buffer);

                string sTest;
                XmlDocument docTest;
                try
                {
                    sTest = System.Text.Encoding.Default.GetString(buffer);
                    docTest = new XmlDocument();
                    docTest.XmlResolver = null;
                    docTest.LoadXml(sTest);
                }
                catch (Exception ex)
                {
                    Type oType = typeof(T);
                    string type = "Unknown Type";

                    if (oType != null)
                    {
                        type = oType.Name;
                    }
                    LogHelper.LogError("Unable to de-serialise the object" + type, ex);
                }

                XmlSerializer serializer = new XmlSerializer(typeof(T));

                T val = (T)serializer.Deserialize(memStream);
                memStream.Close();
                return val;
            }
            catch
            {
                throw new XmlDeserializationException(buffer, typeof(T));
            }
        }


        /// <summary>
        /// This method is used to xml string to type
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="xmlString">The xml string</param>
        /// <returns></returns>
        public static T Deserialize<T>(string xmlString)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(xmlString));

            XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, Encoding.UTF8);

            T val = (T)ser.Deserialize(memStream);

            return val;
        }

        /// <summary>
        /// This method is used to deserialize a file given path.
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="path">The configuration path.</param>
        public static T GetXmlConfiguration<T>(string path)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            FileStream s = new FileStream(@path, FileMode.Open);
            T obj;
            try
            {
                obj = (T)ser.Deserialize(s);
            }
            finally
            {
                s.Close();
            }

            return obj;

        }

        /// <summary>
        /// This method is used to serialize a file given path.
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="config">The object being serialized.</param>
        /// <param name="path">The configuration path.</param>
        public static void Serialize<T>(T config, string path)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            FileStream s;

            if (File.Exists(path))
                s = new FileStream(@path, FileMode.Truncate);
            else
                s = new FileStream(@path, FileMode.Create);

            XmlSerializerNamespaces nameSpace = new XmlSerializerNamespaces();
            nameSpace.Add(string.Empty, string.Empty);

            try
            {
                ser.Serialize(s, config, nameSpace);
            }
            finally
            {
                s.Close();
            }
        }

        /// <summary>
        /// This method is used to convert UTF8 to String
        /// </summary>
        /// <param name="characters">Array of UTF8 byte</param>
        /// <returns></returns>
        public static string UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// This method is used to convert String to UTF8 byte
        /// </summary>
        /// <param name="xmlString">String</param>
        /// <returns></returns>
        public static byte[] StringToUTF8ByteArray(string xmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(xmlString);
            return byteArray;
        }

        /// <summary>
        /// This methid is used to serialize an object given type
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="obj">The object being serialized.</param>
        /// <returns></returns>
        /// <Date>13-07-2008</Date>
        public static string Serialize<T>(T obj)
        {
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.OmitXmlDeclaration = true;

            XmlSerializer ser = new XmlSerializer(typeof(T));

            StringBuilder xmlString = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(xmlString, setting);

            XmlSerializerNamespaces nameSpace = new XmlSerializerNamespaces();
            nameSpace.Add(string.Empty, string.Empty);

            ser.Serialize(writer, obj, nameSpace);
            writer.Close();

            return xmlString.ToString();
        }

        #endregion
    }
    #endregion
}

namespace Leap.Timesheet.Common.Controls
{
    /// <summary>
    /// This datagrid is only for using in find function
    /// The reason for the same is to avoid Return key
    /// from triggering the datagridview CellEnter event
    /// </summary>
    public class FindDataGridView : DataGridView
    {
        /// <summary>
        /// Overridden to avoid Return key
        /// from triggering the datagridview CellEnter event
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Return)
            {
                return false;
            }
            else
            {
                return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Overridden to avoid Return key
        /// from triggering the datagridview CellEnter event
        /// </summary>
        protected override bool ProcessDataGridViewKey(System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                return false;
            }
            else
            {
                return base.ProcessDataGridViewKey(e);
            }
        }
    }
}
