/*
 * Carries the new ConnectionStatus to StatusChanged handlers after RefreshSatus detects a change.
 */
using System;

namespace Connections
{
    public class StatusChandedEventArgs : EventArgs
    {
        public ConnectionStatus NewStatus;

        public StatusChandedEventArgs(ConnectionStatus st)
        {
            NewStatus = st;
        }
    }
}
