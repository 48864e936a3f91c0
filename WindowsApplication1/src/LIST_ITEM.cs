namespace WindowsApplication1
{
    /// <summary>
    /// An entry of a result list: its text and whether it reports an error.
    /// </summary>
    public class LIST_ITEM
    {
        public string Text;
        public bool ErrFlag;

        public LIST_ITEM(string text)
        {
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
