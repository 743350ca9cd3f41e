/*
 * A lazily created shared instance sends each error string as a "refresh_error" notification, with
 * itself as the sender and Send called as (true, true, null).
 */
using UnityEngine;

namespace Error
{
    public class MessageError
    {
        private static MessageError m_Error = null;

        public MessageError() { }

        public static MessageError GetInstance()
        {
            if (m_Error == null)
            {
                m_Error = new MessageError();
            }
            return m_Error;
        }

        public void ShowError(string error)
        {
            Notification notify = new Notification("refresh_error", this, error);
            notify.Send(true, true, null);
        }
    }
}
