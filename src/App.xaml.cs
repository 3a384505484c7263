/*
 * Sets up the WPF application object. The constructor hooks two global handlers that log unhandled
 * exceptions through LogHelp. OnStartup may hand control to a sibling executable and shut down;
 * otherwise it starts a background loop that trims memory every 30 seconds. ApplySkin swaps the
 * merged skin dictionary for one named after a colour code.
 */
using System;
using System.Windows.Threading;

using ALMEVIA.PC.Utils;

using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ALMEVIA.PC
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Win32 call used by FlushMemory to shrink the process working set.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr proc, IntPtr min, IntPtr max);
        public App()
        {
            // Application.Current already refers to this instance here, because the base
            // Application constructor sets it.
            Application.Current.DispatcherUnhandledException += App_DispatcherUnhandledException;
            System.AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Handles exceptions raised on the UI dispatcher thread. Setting Handled keeps the
        /// application running after the exception is logged. The message box appears only if
        /// logging itself throws.
        /// </summary>
        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                LogHelp.Error("DispatcherUnhandledException", e.Exception.ToString());
                e.Handled = true;
            }
            catch (System.Exception ex)
            {
                LogHelp.Error("DispatcherUnhandledException", ex.ToString());
                MessageBoxInfo.Show("应用程序发生不可恢复的异常，将要退出！", "提示");
            }
        }

        /// <summary>
        /// 全局未处理异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject need not be an Exception, and non-Exception objects are not
                // logged. This event cannot cancel termination; it only records the failure.
                System.Exception ex = e.ExceptionObject as System.Exception;

                if (ex != null)
                {
                    LogHelp.Error("CurrentDomain_UnhandledException", ex.ToString());
                }
            }
            catch (System.Exception except)
            {
                LogHelp.Error("CurrentDomain_UnhandledException", except.ToString());

                MessageBoxInfo.Show("应用程序发生不可恢复的异常，将要退出！", "提示");
            }
        }

        /// <summary>
        /// 应用皮肤。
        /// 适用于wpf皮肤。
        /// </summary>
        /// <param name="skinColor">RBG颜色码，如#4ABAD8</param>
        public void ApplySkin(string skinColor)
        {
            //如果皮肤文件为空，终止执行
            if (ExtConvert.IsEmpty(skinColor))
            {
                // A null or empty colour leaves the current skin unchanged.
                return;
            }

            //外部引用文件
            System.Collections.ObjectModel.Collection<ResourceDictionary> dicCollection = this.Resources.MergedDictionaries;

            //根据传入的皮肤文件生成相应的皮肤名称
            string skinName = "Skin" + skinColor.Remove(0, 1).ToUpper();

            //加载皮肤
            try
            {
                // For example, "#4ABAD8" has its leading character dropped and is upper-cased to
                // "Skin4ABAD8", giving "Themes/skin/Skin4ABAD8.xaml".
                string skinPath = "Themes/skin/" + skinName + ".xaml";
                var skinUri = new System.Uri(skinPath, System.UriKind.RelativeOrAbsolute);
                ResourceDictionary skinRes = new ResourceDictionary();
                skinRes.Source = skinUri;
                // The new skin is appended before the old one is removed, so skin resources stay
                // available throughout. A failed load shows the error, and the cleanup below still
                // runs.
                dicCollection.Add(skinRes);
            }
            catch (System.Exception ex)
            {
                MessageBoxInfo.ShowDialog(ex.Message, "提示");
            }

            //集合中存在旧的皮肤引用则移除
            if (dicCollection.Count > 0)
            {
                // The comparisons are lower-case, so "themes/skin/skin" matches "skin/skin". The
                // new dictionary sits at the end, so an older skin entry is reached first and
                // removed. If none exists, the loop reaches the new entry and stops. At most one
                // entry is removed per call.
                foreach (ResourceDictionary dicItem in dicCollection)
                {
                    string skinItemName = dicItem.Source.OriginalString.ToLower();
                    //如果相应的属性资料库的url包含 skin
                    if (skinItemName.Contains("skin/skin"))
                    {
                        //判断该项的文件名是否与传入的值相同，即是否已经被加载
                        if (skinItemName.Contains(skinName.ToLower()))
                        {
                            //已添加本次皮肤,结束遍历
                            break;
                        }
                        //未添加皮肤则删除该项，跳出foreach循环
                        else
                        {
                            dicCollection.Remove(dicItem);
                            // Breaking right after Remove keeps the foreach from continuing over a
                            // collection that has just changed.
                            break;
                        }
                    }
                }
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // Certificates are accepted only when validation reports no policy errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                // Takes the text after the last directory separator of the entry assembly path,
                // that is, the running executable's file name.
                string exeFileName = System.Reflection.Assembly.GetEntryAssembly().Location.Substring(System.Reflection.Assembly.GetEntryAssembly().Location.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                // When running under this older file name and the newer executable exists beside
                // it, that executable is launched and this instance shuts down.
                if (exeFileName == "敬业签2.0.exe")
                {
                    string futureExePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "敬业签.exe");
                    if (System.IO.File.Exists(futureExePath))
                    {
                        System.Diagnostics.Process.Start(futureExePath);
                        Application.Current.Shutdown();
                        return;
                    }
                }
                // When CheckDotNetVersion("4.5") returns true and the process is not already
                // GlobalInfo.Net45RuntimeExeName, control is handed to that executable if it is
                // present.
                if (DotNetHelp.CheckDotNetVersion("4.5") && exeFileName != GlobalInfo.Net45RuntimeExeName)
                {
                    string futureExePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, GlobalInfo.Net45RuntimeExeName);
                    if (System.IO.File.Exists(futureExePath))
                    {
                        System.Diagnostics.Process.Start(futureExePath);
                        Application.Current.Shutdown();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelp.Error("OnStartup", ex.ToString());
            }
            // The loop never ends, and exceptions are swallowed so one failure does not stop it.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    try
                    {
                        this.FlushMemory();
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(30));
                    }
                    catch { }
                }
            });
            // The base startup runs only when no relaunch happened, because every relaunch path
            // returns first.
            base.OnStartup(e);
        }

        private void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 for both sizes asks Windows to remove as many pages as possible from
                // the working set.
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }
    }
}
