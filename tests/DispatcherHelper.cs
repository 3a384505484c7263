// Test-side stand-in: MvvmLightLibsStd10 has no UI dispatcher, so work meant for the UI thread runs at once.
using System;

namespace GalaSoft.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        public static void CheckBeginInvokeOnUI(Action action) => action();
    }
}
