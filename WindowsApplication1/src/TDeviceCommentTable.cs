using System.Collections;

namespace WindowsApplication1
{
    /// <summary>
    /// The comment of each device, by device name ("D100").
    /// </summary>
    public class TDeviceCommentTable
    {
        private Hashtable Comments = new Hashtable();

        public string GetDeviceComment(string devType, int devNum)
        {
            string comment = (string)Comments[devType.ToUpper() + devNum];
            return comment == null ? "" : comment;
        }

        /// <summary>
        /// Sets the comment of a device; an empty comment deletes it.
        /// </summary>
        public void SetDeviceComment(string devType, int devNum, string comment)
        {
            if (string.IsNullOrEmpty(comment))
                Comments.Remove(devType.ToUpper() + devNum);
            else
                Comments[devType.ToUpper() + devNum] = comment;
        }
    }
}
