/*
 * Wraps a native device handle that starts as the pointer value -1 and is released through
 * Module1.CloseHandle; Dispose(true) releases it via ec, HIDClose releases it directly, and both
 * set the field to null afterward.
 */
using System;

namespace HIDCtrl
{
    public class CHIDCtrl:IDisposable
    {
        unsafe void* m_hDevice = (void*)(-1); //句柄
        public unsafe CHIDCtrl()
        {
            m_hDevice = (void*)(-1);
        }
        private unsafe void ec()
        {
            void* hDev = m_hDevice;
            // The -1 set at construction marks that no handle is held, so nothing is closed then.
            if (hDev != (void*)(-1))
            {
                Module1.CloseHandle(hDev);
                m_hDevice = null;
            }
        }
        public unsafe bool HIDClose()
        {
            Module1.CloseHandle(m_hDevice);
            m_hDevice = null;
            return true; ;
        }
        protected virtual void Dispose(bool is_close_all)
        {
            if (is_close_all)
            {
                this.ec();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
