/*
 * Binds a control's HelpRequested event so that it shows one stored help topic through
 * DbUtilities.ShowHelpTopic.
 */
namespace IBM.Data.Tools.Archive
{

using System.Windows.Forms;
using IBM.Data.Tools.CommandCache.nongui.utilities;

public class HelpRequestBinder
{
    public static void Attach(Control control, string helpTopic)
    {
        // The new instance is not kept here; the control's event subscription holds it and keeps
        // it alive.
        new HelpRequestBinder(control, helpTopic);
    }

    private void OnHelpRequested(object sender, HelpEventArgs e)
    {
        DbUtilities.ShowHelpTopic(helpTopic);
    }

    public HelpRequestBinder(Control control, string helpTopic)
    {
        this.helpTopic = helpTopic;
        control.HelpRequested += new HelpEventHandler(OnHelpRequested);
    }

    private string helpTopic;
}

}
