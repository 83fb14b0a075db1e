/*
 * Numeric message codes grouped by range: 1000s for link status and messages from the board, 2000s
 * mostly for test commands and updates, 3000s for text updates and test-finished notices, 9999 to
 * end a thread.
 */
using System.Windows;
using System.Windows.Threading;

namespace Ipc600
{
    public enum IdThMessage
    {
        STATUS_LAN_CHANGED = 1000, // lo stato di "collegamento" con la scheda è cambiato
        MSG_FROM_MBB = 1001,       //Messsaggio ricevuto dalla MBB

        UPDATE_TEXTBOX = 3001,        // MBB-ITHCT
        CURRENT_TEST_FINISHED = 3002, // MBB-ITHCT
        MEASRES_TEST_FINISHED = 3003, // MBB-ITHCT
        UPDATE_TEXTBOX_BD_STOPPED = 3011, // MBB-ITHCT
        /// <summary>
        /// Shares value 3003 with MEASRES_TEST_FINISHED, so both compare equal and cannot be
        /// separate case labels in one switch.
        /// </summary>
        START_MEASURE=3003,
        UPDATE_UITEST=3004,

        FREE_TEST_FINISHED = 4002,
        EXECUTE_FREE_TEST = 2000,
        UPDATE_FREE_TEST = 2001,
        RESTORE = 2002,
        SET_BACKFLOW = 2003,
        EXECUTE_AUTO_TEST = 2004,
        UPDATE_AUTO_TEST = 2005,
        RESISTANCE_MEAS = 2006,
        END_MEAS_RES = 2007,
        UPDATE_RPM = 2008,
        UPDATE_STROKE = 2009, 
        /// <summary>
        /// Shares value 2000 with EXECUTE_FREE_TEST, so they compare equal.
        /// </summary>
        SEND_TO_BOARD = 2000,
        UPDATE_FREE_TEST_ACQ_LOADCELL = 2013,
        STOP_CURRENT_TEST = 2099,
        BD_STOPPED = 2098,

        TH_EXIT = 9999
    }
}
