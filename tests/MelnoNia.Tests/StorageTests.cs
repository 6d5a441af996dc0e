/*
 * Checks DataStorer's round trip of a status file and its results for empty and missing files, and
 * DeviceHelper's reading of comma-separated fields from device.txt in the working directory. The
 * assembly attribute turns off parallel runs, because these tests and ServerTests rewrite shared
 * files and share one server port.
 */
using System;
using System.IO;
using MelnoNia.Helper;
using NPS.WPF.LibLogic.Data;
using NPS.WPF.LibLogic.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StorageTests
{
    [Fact]
    public void StatusFileRoundTrip()
    {
        string file = Path.GetTempFileName(), error;
        var status = new QStatus { Status = QStatusType.Activing, ActivedDate = new DateTime(2024, 3, 1), ReqTimes = 3, Days = 9 };
        DataStorer<QStatus>.SetObject(status, file, out error);
        QStatus read = DataStorer<QStatus>.GetObject(file, out error);
        // A successful read leaves error empty.
        Assert.Equal(new object[] { QStatusType.Activing, status.ActivedDate, 3, 9, "" }, new object[] { read.Status, read.ActivedDate, read.ReqTimes, read.Days, error });

        File.WriteAllText(file, "");
        // An empty file gives null but no error, unlike a missing file below.
        Assert.Null(DataStorer<QStatus>.GetObject(file, out error));
        Assert.Equal("", error);

        File.Delete(file);
        DataStorer<QStatus>.SetObject(status, file, out error);
        // SetObject is expected not to create a file at a path that no longer exists.
        Assert.False(File.Exists(file));
        Assert.Null(DataStorer<QStatus>.GetObject(file, out error));
        // A missing file gives null, with the error text set.
        Assert.Equal("读取文件出错！", error);
    }

    [Fact]
    public void DeviceFileFields()
    {
        string original = File.ReadAllText("device.txt");
        try
        {
            // The third field is the system version and the sixth the firmware.
            File.WriteAllText("device.txt", "model,sn,10.0.19045,lang,arch,1.0.0.21");
            Assert.Equal("10.0.19045", DeviceHelper.SysVersion());
            Assert.Equal("1.0.0.21", DeviceHelper.Firmware());
            Assert.Equal("X Pro", DeviceHelper.DeviceName());

            File.WriteAllText("device.txt", "model,sn,10.0.19045");
            Assert.Equal("10.0.19045", DeviceHelper.SysVersion());
            // With only three fields, asking for the sixth throws, while the third can still be
            // read.
            Assert.Throws<Exception>(() => DeviceHelper.Firmware());
            File.WriteAllText("device.txt", "model");
            Assert.Throws<Exception>(() => DeviceHelper.SysVersion());
        }
        finally
        {
            // Restores the file so that later tests see the original device data.
            File.WriteAllText("device.txt", original);
        }
    }
}
