using System.Collections.Generic;
using System.IO;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System.Net;

namespace RenlaNia
{
    /// <summary>
    /// Contains all methods for managing files in the filesystem
    /// </summary>
    public class FileSystem : Connection
    {
        /// <summary>
        /// Gets the current filesystem for the selected company
        /// </summary>
        /// <param name="loginRequest">Information about the current user and its organization number, this is not the organization number of the company.</param>
        /// <returns>A list of files (not including the file content)</returns>
        public static APIResponse<FileSystemResponse> GetFileSystem(LoginRequest loginRequest)
        {
            // This is a POST because the login request travels in the body.
            return MakeRequestPost<FileSystemResponse>(GetURL("GetFileSystem"), ToJson(loginRequest));
        }


        /// <summary>
        /// Uploads a list of files
        /// </summary>
        /// <param name="fileUploadRequest">A file upload request object, see FileUploadRequest in RequestObjects</param>
        /// <param name="email">The email of the person uploads the files</param>
        /// <returns>A list of files (not including the file content), accompanied by a list of file id:s that could not be fully processed</returns>
        public static APIResponse<FileUploadResponse> UploadFiles(FileUploadRequests fileUploadRequest, string email)
        {
            // The email is URL-encoded and concatenated into the URL.
            return MakeRequestPost<FileUploadResponse>(GetURL("UploadFiles") + "?email=" + WebUtility.UrlEncode(email), ToJson(fileUploadRequest));
        }

        /// <summary>
        /// Updates a file
        /// </summary>
        /// <param name="fileUpdateRequest">A file update request object, see FileUpdateRequest in RequestObjects</param>
        /// <param name="email">The email of the person update the file</param>
        /// <returns>The complete file system (not including the file content), as well as a list of messages describing anything that may not have been processed as expected</returns>
        public static APIResponse<FileUpdateResponse> UpdateFile(FileUpdateRequest fileUpdateRequest,string email)
        {
            // This is the only file call that uses PUT, so a send failure throws instead of
            // returning an error response.
            return MakeRequestPut<FileUpdateResponse>(GetURL("updatefile") + "?email=" + WebUtility.UrlEncode(email), ToJson(fileUpdateRequest));
        }

        /// <summary>
        /// Downloads any files, based on the search criterias
        /// </summary>
        /// <param name="fileDownloadRequest">A file download request object, see FileDownloadRequest in RequestObjects</param>
        /// <returns>A list of files, including a base64 string as the file content and some meta data about it </returns>
        public static APIResponse<List<FileResponse>> DownloadFiles(FileDownloadRequest fileDownloadRequest)
        {
            return MakeRequestPost<List<FileResponse>>(GetURL("DownloadFiles"), ToJson(fileDownloadRequest));
        }


        /// <summary>
        /// Saves a file to the desired destination and filename. To get all new files from your filesystem you may use the LastLoadDate property in the
        /// request object
        /// </summary>
        /// <param name="aFile">File object as stated in SaveFile</param>
        /// <param name="aFilePath">
        /// Destinationpath, Can be formatted in different ways.
        /// Usage examples: 
        /// 	aFilePath = "c:\\" and aFile.Name = "test.pdf" will give c:\test.pdf
        /// 	aFilePath = "c:\\" and aFile.Name = "test_1.pdf" will give c:\test_1.pdf
        /// 	aFilePath = "c:\\subdir" and aFile.Name = "test.pdf" will give c:\subdir\test.pdf
        /// 	aFilePath = "c:\\subdir\\test.pdf" and aFile.Name = "test.pdf" will give c:\subdir\test.pdf , this however will override an existing file!</param>
        /// <param name="someMessages">A list of messages that can be shown after the save has been performed.If they are ndded after the save has been perfomerd it?s just a message</param>
        /// <param name="ForceNewFile">
        /// Send true to add ?_current date time tick? to the end of the file name.
        /// This will also override so the file with the same name in the same folder will set
        /// </param>
        /// <returns> A boolean saying if the save succeeded or not</returns>
        public static bool SaveFile(FileResponse aFile, ref string aFilePath, out List<string> someMessages, bool ForceNewFile = false)
        {
            someMessages = new List<string>();

            //First make the file name save before starting
            //Replace ":" and " ", ",", "\", "/" ;
            string FileName = aFile.Name.Replace(":","_").Replace(" ","_").Replace(",","_").Replace("\\","_").Replace("/","_");

            // After the replacements, the name is empty only if aFile.Name was empty.
            if(string.IsNullOrEmpty(FileName))
            {
                someMessages.Add("FileName can not be empty!");
                return false;
            }

            // The ticks go before the last extension: "a.pdf" becomes "a_<ticks>.pdf". A name with
            // no dot, or whose only dot is at position 0, gets no ticks.
            if(ForceNewFile && FileName.LastIndexOf(".") > 0)
            {
                FileName = FileName.Insert(FileName.LastIndexOf("."), "_" + System.DateTime.Now.Ticks);
            }
            // An empty path defaults to "c:\" plus the name. Through ref, the caller always
            // receives the final full path.
            if (string.IsNullOrEmpty(aFilePath))
                aFilePath = "c:\\" + FileName;
            else if(aFilePath.EndsWith("\\"))
                aFilePath = aFilePath + FileName;
            else
                aFilePath = aFilePath + @"\" + FileName;

            // Data must be Base64. Invalid text raises FormatException, which is caught and
            // reported like write errors. An existing file at the path is overwritten.
            if (aFile.Data != null)
            {
                try
                {
                    //Convert to pdf data and save file
                    File.WriteAllBytes(aFilePath, System.Convert.FromBase64String(aFile.Data));
                    someMessages.Add("SAVED: The file was successfully saved at '" + aFilePath + "'");
                    return true;
                }
                catch(System.Exception ex)
                {
                    someMessages.Add("ERROR: " + ex.Message);
                }

            }
            else
                someMessages.Add("The base64 string did not have a value");

            // False is returned on every failure, with the reason added to someMessages.
            return false;
        }

    }

    
}
