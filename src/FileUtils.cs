using System;
using System.Collections;
using System.Windows.Forms;

namespace SchemaRegister
{
    /// <summary>
    /// Helper that reports failures through LastErrorMsg instead of throwing.
    /// </summary>
    class FileUtils
    {

        private string _LastErrorMsg = String.Empty;
        /// <summary>
        /// Returns last error message produced after an iteration to a method in this class.
        /// </summary>
        public string LastErrorMsg 
        {
            get {return _LastErrorMsg;}
        }


        /// <summary>
        /// This method is used to get a list of the existing shapefiles in a folder. If there's a UnauthorizedAccessException or a DirectoryNotFoundException an
        /// error is raised.
        /// </summary>
        public ArrayList ExistingFiles(String FilePath, String FileMask)
        {
            // Cleared on every call so a message from an earlier call is never reported for this
            // one.
            _LastErrorMsg = String.Empty;
            ArrayList outControl = null;
            try
            {
                // FileMask uses Directory.GetFiles wildcards, for example "*.shp"; only the top
                // folder is searched.
                string[] files = System.IO.Directory.GetFiles(FilePath, FileMask);
                // An empty folder is treated as an error: callers get null, never an empty list,
                // and must read LastErrorMsg.
                if (files.Length > 0)
                {
                    outControl = new ArrayList();
                    for (int i = 0; i < (files.Length); i++)
                    {
                        outControl.Add(files[i]);
                    }
                    return (outControl);
                }
                else
                {
                    _LastErrorMsg = "There's no shapefiles in the specified folder.";
                    return (null);
                }
            }
            catch (UnauthorizedAccessException)
            {
                _LastErrorMsg = "You don't have read access to the specified folder.";
                return (null);
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                _LastErrorMsg = "Could not find the specified folder.";
                return (null);
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return (null);
            }
            finally
            {
                // The return value is already evaluated, so clearing the local does not affect
                // what the caller receives.
                outControl = null;
            }
        }
    }
}
