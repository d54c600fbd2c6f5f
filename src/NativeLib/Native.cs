/*
 * Lazily creates one shared wrapper that registers the native COM library with ComBridge, creates
 * its COM object and hands out the resulting interface. CallInterface goes through GetInstance, so
 * the first call does the registration and later calls reuse the same interface. If registration
 * fails, the constructor throws and no instance is cached.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Phone.InteropServices;


namespace NativeLib
{
    public class Native
    {
        // Com Typedef
        private const string m_ComGuid = "AD1E54CE-03BC-47DC-907A-2CCB9D4BB5BB";
        // Com Interface
        private INativeInterface m_INative;

        //Local Variance
        private static Native m_Native = null;

        // Com Constructor
        public Native()
        {
            //呼叫相對路徑的DLL檔, ComBridge才找的到
            if (ComBridge.RegisterComDll("NativeLib_PM.dll", new Guid(m_ComGuid)) != 0)
            {
                throw new Exception("Register COM Dll Fail.");
            }

            // The cast to INativeInterface comes after the registration above, which binds the
            // GUID to the DLL.
            m_INative = (INativeInterface)new CNativeLib();

            return;
        }

        public static INativeInterface CallInterface()
        {
            return GetInstance().GetComInterface();
        }

        public INativeInterface GetComInterface()
        {
            return m_INative;
        }

        public static Native GetInstance()
        {
            if (m_Native == null)
            {
                m_Native = new Native();
            }
            return m_Native;
        }


    }
}
