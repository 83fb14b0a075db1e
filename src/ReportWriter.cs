/*
 * Persists test reports in db4o files under the application's base directory. The constructor
 * stores a single HeaderReport with the current time, the id from
 * UtilityHelpers.GetWmiPropertyValue and the bench serial, but only when that file does not exist
 * yet. SaveItemReport stores one ItemReport per call with the current injector's device code and
 * release. Each method opens its container and closes it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Db4objects.Db4o;
using Ipc600;

internal class ReportWriter
{
    public ReportWriter()
    {
        string text = AppDomain.CurrentDomain.BaseDirectory + StringResources.GetString(777);
        if (!File.Exists(text))
        {
            HeaderReport headerReport = new HeaderReport();
            headerReport.curr_data = DateTime.Now;
            headerReport.id = UtilityHelpers.GetWmiPropertyValue();
            headerReport.serial = AppConfig.ReadBenchSerial();
            IObjectContainer objectContainer = Db4oFactory.OpenFile(text);
            try
            {
                objectContainer.Store(headerReport);
            }
            finally
            {
                if (objectContainer != null)
                {
                    objectContainer.Close();
                }
            }
        }
    }


    public void SaveItemReport(List<TestResult> ai_tr)
    {
        InjectorConfigLoader.InjectorDescription oVar = InjectorConfigLoader.GetInjector();
        ItemReport itemReport = new ItemReport();
        itemReport.data_report = DateTime.Now;
        itemReport.device_code = oVar.DeviceCode;
        itemReport.release_param = oVar.Release;
        itemReport.report_data = ai_tr;
        // Db4oFactory.OpenFile creates the file when absent; every call stores another ItemReport
        // alongside earlier ones.
        IObjectContainer objectContainer = Db4oFactory.OpenFile(AppDomain.CurrentDomain.BaseDirectory + StringResources.GetString(771));
        try
        {
            objectContainer.Store(itemReport);
        }
        finally
        {
            if (objectContainer != null)
            {
                objectContainer.Close();
            }
        }
    }

    public void ClearReport()
    {
    }
}
