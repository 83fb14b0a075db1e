namespace Ipc600
{
    public partial class MainWindow
    {
        /// <summary>
        /// chiusura dell'autotest interrotto: le azioni eseguite sul Dispatcher della finestra che lo possiede
        /// </summary>
        private class AutoTestContext
        {
            public MainWindow Owner;
            public string message;

            public void ShowClosureMessage()
            {
                Owner.msg_text_box_auto = message;
                Owner.UpdateAutoTestMessage();
            }

            public void SetClosureStartButtonText()
            {
                Owner.SetStartAutoButtonText();
            }

            public void SetClosureAutoListEnabled()
            {
                Owner.SetAutoListHitTestVisible();
            }

            public void SetClosureNewInjEnabled()
            {
                Owner.SetNewInjEnabled();
            }

            public void SetClosureFreeTabEnabled()
            {
                Owner.TabFreeTest.IsEnabled = true;
            }
        }

        // tempi di apertura per bobina impostati per il test libero
        private struct IntegrationTime
        {
            public int open_time;
        }

        private IntegrationTime[] integration_times_coil1 = new IntegrationTime[1];
        private IntegrationTime[] integration_times_coil2 = new IntegrationTime[1];
        private int current_integration = 1;
    }
}
