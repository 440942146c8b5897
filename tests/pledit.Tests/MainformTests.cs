/*
 * Starts the main window inside Ui.Run and checks what loading it leaves behind: the shared
 * ProjectInfo instance holds the main form and its explorer, info and property panels, the welcome
 * page is visible and the title is the trial one.
 */
using System.Windows.Forms;
using pledit.CaseForm;
using Xunit;

namespace pledit.Tests
{
    public class MainformTests
    {
        [Fact]
        public void LoadRegistersThePanelsAndShowsTheTrialTitle()
        {
            Ui.Run(() =>
            {
                Mainform main = Trees.Start();
                Assert.Same(main, ProjectInfo.Instance.mainForm);
                Assert.NotNull(ProjectInfo.Instance.solutionExplorer);
                Assert.NotNull(ProjectInfo.Instance.info);
                Assert.NotNull(ProjectInfo.Instance.property);
                Assert.True(ProjectInfo.Instance.welcomePage.Visible);
                // No registration file beside the program: the trial title.
                Assert.Contains("试用版", main.Text);
                main.Close();
            });
        }
    }
}
