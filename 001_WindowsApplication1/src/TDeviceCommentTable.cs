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
    }
}
