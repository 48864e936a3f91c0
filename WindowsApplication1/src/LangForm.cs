/*
 * Base form that calls the overridable SetText after the base load handling, and sets ImeMode to
 * OnHalf whenever the input language changes. SetText does nothing unless overridden.
 */
using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public class LangForm : Form
    {
        public LangForm()
        {
            InputLanguageChanged += new System.Windows.Forms.InputLanguageChangedEventHandler(OnLangChanged);
        }
        public virtual void SetText()
        {
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
            SetText();
        }
        private void OnLangChanged(object sender, System.Windows.Forms.InputLanguageChangedEventArgs e)
        {
            ImeMode = System.Windows.Forms.ImeMode.OnHalf;

        }
    }
}
