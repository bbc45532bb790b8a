/*
 * Collects unrelated static helpers used across the timesheet code: chunking and joining integer
 * ID arrays, picking unused numbered backup folders and error-file names, copying matching
 * properties between objects, resolving application folders, and small conversions for GUIDs,
 * dates, booleans, strings, exception text and the 4D SOAP address. The methods share no state;
 * each reads only its arguments, the file system, the registry or the deployment environment.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Leap.Timesheet.Common;
using System.Windows.Forms;
using System.Diagnostics;
using System.Deployment.Application;

namespace Leap.Timesheet.Common
{
    public static class GeneralUtilities
    {
        /// <summary>
        /// Cuts the array into consecutive pieces of at most 250 elements, keeping their order; the
        /// last piece holds whatever remains.
        /// </summary>
        public static List<int[]> SplitArray(int[] array)
        {
            const int MAX_LENGTH = 250;
            
            List<int[]> result = new List<int[]>();
            
            // Ceiling division: for 600 elements (600 + 249) / 250 = 3 chunks of 250, 250 and 100;
            // an empty array gives 0 chunks and an empty list.
            int noOfChunks = (array.Length + MAX_LENGTH - 1) / MAX_LENGTH;
            for (int i = 0; i < noOfChunks; i++)
            {   
                int chunkLength;
                if (i == noOfChunks - 1)
                {
                    chunkLength = array.Length - (i * MAX_LENGTH);
                }
                else
                {
                    chunkLength = MAX_LENGTH;
                }
                
                List<int> chunk = new List<int>(chunkLength);
                for (int k = 0; k < chunkLength; k++)
                {
                    chunk.Add(array[i * MAX_LENGTH + k]);
                }
                result.Add(chunk.ToArray());
            }

            return result;
        }

        /// <summary>
        /// Joins the IDs with commas and no spaces, so {4, 7, 9} becomes "4,7,9"; an empty array
        /// gives "".
        /// </summary>
        public static string ToCommaDelimitedString(int[] idList)
        {
            string IDs = "";

            for (int i = 0; i < idList.Length; i++)
            {
                int employeeID = idList[i];
                IDs += employeeID.ToString();
                if (i != idList.Length - 1)
                {
                    IDs += ",";
                }
            }

            return IDs;
        }

        /// <summary>
        /// Probes rootFolder\Backup001, Backup002 and so on, creates the first folder that does not
        /// exist and returns its path.
        /// </summary>
        public static string GetBackupPath(string rootFolder)
        {
            int index = 1;

            string savePath;
            while (true)
            {
                // PadLeft only widens, so index 7 gives "007" and index 1000 gives "1000".
                savePath = string.Format("{0}\\{1}{2}", rootFolder, "Backup", index.ToString().PadLeft(3, '0'));
                if (Directory.Exists(savePath) == false)
                    break;

                index++;
            }

            Directory.CreateDirectory(savePath);

            return savePath;
        }

        /// <summary>
        /// Uses the same numbering as GetBackupPath but in the temp folder, and only returns the
        /// first unused LeapTimesheetErrorNNN.xml name without creating the file; on any exception
        /// it logs and returns an empty string.
        /// </summary>
        public static string GetErrorFilePath()
        {
            try
            {
                string path = Path.GetTempPath();

                int index = 1;
                string saveFilePath;
                while (true)
                {
                    saveFilePath = string.Format("{0}\\LeapTimesheetError{1}.xml", path, index.ToString().PadLeft(3, '0'));
                    if (File.Exists(saveFilePath) == false)
                        break;

                    index++;
                }

                return saveFilePath;
            }
            catch (Exception ex)
            {
                // We log and ignore. 
                LogHelper.LogError("GeneralUtilities:GetErrorFilePath() - Failed to get error file path.", ex);
                return string.Empty;
            }
        }

        #region Copy

        /// <summary>
        /// Copies each readable source property into a writable destination property with the same
        /// name and type, leaving all other destination properties untouched. Properties come from
        /// the generic type arguments, not from the runtime types of the objects.
        /// </summary>
        public static void Copy<TSource, TDest>(TSource source, TDest destination)
        {
            PropertyInfo[] srcProps = typeof(TSource).GetProperties();
            PropertyInfo[] destProps = typeof(TDest).GetProperties();

            foreach (PropertyInfo pSource in srcProps)
            {
                foreach (PropertyInfo pDest in destProps)
                {
                    // Name and type must both match exactly, so an int property is not copied into
                    // a long or nullable int property of the same name.
                    if (pSource.Name == pDest.Name
                        && pSource.PropertyType == pDest.PropertyType
                        && pSource.CanRead
                        && pDest.CanWrite)
                    {
                        object value = pSource.GetValue(source, null);
                        pDest.SetValue(destination, value, null);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Return directory of the startup path for the currently executed assembly.
        /// </summary>
        /// <returns>Directory</returns>
        public static string StartupPath
        {
            get
            {
                // 260 characters is the buffer size passed to GetModuleFileName.
                StringBuilder sb = new StringBuilder(260);
                // A zero module handle asks Windows for the path of the current process's
                // executable; only the directory part of that path is returned.
                NativeMethods.GetModuleFileName(new HandleRef(null, IntPtr.Zero), sb, sb.Capacity);
                return Path.GetDirectoryName(sb.ToString());
            }
        }

        public static string ApplicationDataDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\LEAP_Timesheet";
            }
        }

        public static string DataDirectory
        {
            get
            {
                // ClickOnce installs get their deployment data folder; otherwise the folder of the
                // running executable is used.
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    return ApplicationDeployment.CurrentDeployment.DataDirectory;
                }
                else
                {
                    return StartupPath;
                }
            }
        }

        public static string UserFilePath
        {
            get
            {
                return ApplicationDataDirectory + "\\user.txt";
            }
        }

        /// <summary>
        /// This method converts a boolean value to an integer value. 
        /// </summary>
        /// <param name="bit">The boolean value to be converted to an integer</param>
        /// <returns></returns>
        public static int ToInt32(bool bit)
        {
            // false maps to 0 and true to 1.
            if (bit == false)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Method to ensure that employee name ends with a space. 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string AddTrailingSpace(string value)
        {
            // Null and empty input both give an empty string with no space; "Smith" becomes "Smith
            // " and "Smith " is returned unchanged.
            if(string.IsNullOrEmpty(value))
                return "";
            
            if (value[value.Length - 1] != ' ')
            {
                return value + " ";
            }
            return value;
        }

        /// <summary>
        /// Saves the xml response to file. Used for test purpose only. 
        /// </summary>
        /// <param name="path"> The file path for the xml to be saved at. </param>
        /// <param name="data"> Data to be saved </param>
        public static void SaveXmlToFile(string path, byte[] data)
        {
            try
            {
                // A null or empty path, or null data, makes the call do nothing; any file error is
                // logged and swallowed.
                if (string.IsNullOrEmpty(path) == false && data != null)
                {
                    //Delete file if it already exists
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    File.WriteAllBytes(path, data);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("Application:SaveXmlToFile - Error when saving Xml to file", ex);
            }
        }

        /// <summary>
        /// Method to convert string into 4D compatible string. 
        /// </summary>
        /// <param name="value"> String to be converted </param>
        /// <returns></returns>
        public static string Convert4DString(string value)
        {
            // Each line feed becomes a carriage return followed by a line feed.
            return value.Replace("\n", "\r\n");
        }

        public static string Get4DAddress(string ipAddress, string portNumber)
        {
            return Get4DAddress(ipAddress, portNumber, false);
        }

        public static string Get4DAddress(string ipAddress, string portNumber, bool isSslConnection)
        {
            if (isSslConnection)
                return string.Format("https://{0}/4DSOAP/", ipAddress);
            else
                return string.Format("http://{0}:{1}/4DSOAP/", ipAddress, portNumber);
        }

        /// <summary>
        /// Starts with the outer message and stack trace, then walks the InnerException chain from
        /// outermost to innermost, appending each one after an "InnerException" marker line.
        /// </summary>
        public static string BuildExceptionString(Exception exception)
        {
            string returnError = exception.Message + Environment.NewLine + exception.StackTrace;

            while(exception.InnerException != null)
            {
                returnError += BuildInnerExceptionString(exception.InnerException);

                exception = exception.InnerException;
            }

            return returnError;
        }

        private static string BuildInnerExceptionString(Exception innerException)
        {
            string returnStr = Environment.NewLine + " InnerException " + Environment.NewLine + innerException.Message + Environment.NewLine + 
                        innerException.StackTrace;
            return returnStr;
        }
        
        [Obsolete("Use Substring")]
        public static string CropText(string sTxt, int iMin, int iMax)
        {
            // iMax is passed as the length, so the result is iMax characters starting at position
            // iMin.
            return sTxt.Substring(iMin, iMax);
        }

        [Obsolete("Use Directory.CreateDirectory")]
        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        #region Data Helper methods

        public static Guid GetGuidFromString(string text)
        {
            try
            {
                // "0", null and empty text all mean no GUID; text that the Guid constructor
                // rejects also yields Guid.Empty through the catch.
                if (text == "0" || string.IsNullOrEmpty(text))
                {
                    return Guid.Empty;
                }
                else
                {
                    return new Guid(text);
                }
            }
            catch (Exception)
            {
                return Guid.Empty;
            }
        }

        public static bool IsGuidNullorEmpty(Guid? value)
        {
            if (value.HasValue == false)
            {
                return true;
            }
            // A present value equal to Guid.Empty also counts as empty.
            return value.Equals(Guid.Empty);
        }

        // The method is used to convert a guid object into a string. 
        public static string GetStringFromNullableValue(Guid? value)
        {
            if (value.HasValue == false)
            {
                // A missing value is written as the string form of Guid.Empty rather than as an
                // empty string.
                return Guid.Empty.ToString();
            }
            return value.ToString();
        }
        public static string GetUtcDateStringFromNullableValue(DateTime? value)
        {
            if (value.HasValue == false)
            {
                return string.Empty;
            }
            // Formats the date as given, with no time-zone conversion; in a custom format "/" is
            // replaced by the current culture's date separator.
            return string.Format("{0:yyyy/MM/dd}", value);
        }

        /// <summary>
        /// Returns path of the default browser for launching html
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultBrowserPath()
        {
            string urlAssociationKey =
                    @"htmlfile\shell\open\command";
            // Reads the default value of HKEY_CLASSES_ROOT\htmlfile\shell\open\command, which
            // holds the command line used to open HTML files.
            Microsoft.Win32.RegistryKey userChoiceKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(urlAssociationKey, false);
            string path = (string)userChoiceKey.GetValue(null, null);
            userChoiceKey.Close();

            //Actual browser path to be repoted is without quotes (")
            return path.Split('\"')[1];
        }
        #endregion
    }
}
