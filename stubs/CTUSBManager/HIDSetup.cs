// Stand-in for the vendor's HID enumeration class, which can't be had: it hands on to the
// HidSharp package to list the HID devices and read their ids, usages and report sizes.
using System.Collections;
using System.Linq;
using HidSharp;
using HidSharp.Reports;

namespace CTUSBManager
{
    public class HIDDevParameters
    {
        public int DeviceCount;
        public int vid;
        public int pid;
        public int ValueUsagePage;
        public int ValueUsage;
        public ushort OutputValueNumber;
        public ushort FeatureValueNumber;
        public byte ValueReportID;
        public ushort ValueReportCount;
    }

    public class HIDSetup
    {
        public HIDDevParameters HIDDevParameter = new HIDDevParameters();
        private HidDevice device;

        /// <summary>
        /// The paths of the HID devices present.
        /// </summary>
        public ArrayList HID_FindDevice()
        {
            ArrayList paths = new ArrayList(DeviceList.Local.GetHidDevices().Select(d => d.DevicePath).ToList());
            HIDDevParameter.DeviceCount = paths.Count;
            return paths;
        }

        public void HID_GetDevPara(string path)
        {
            device = DeviceList.Local.GetHidDevices().FirstOrDefault(d => d.DevicePath == path);
            if (device == null) return;
            HIDDevParameter.vid = device.VendorID;
            HIDDevParameter.pid = device.ProductID;
            HIDDevParameter.OutputValueNumber = (ushort)device.GetMaxOutputReportLength();
            HIDDevParameter.FeatureValueNumber = (ushort)device.GetMaxFeatureReportLength();
        }

        /// <summary>
        /// Usage page, usage, id and size of the device's first output (1) or feature (2) report.
        /// </summary>
        public void HID_GetValueReport(uint reportType, ushort valueCaps)
        {
            if (device == null) return;
            ReportDescriptor descriptor = device.GetReportDescriptor();
            DeviceItem item = descriptor.DeviceItems.FirstOrDefault();
            if (item == null) return;
            uint usage = item.Usages.GetAllValues().FirstOrDefault();
            HIDDevParameter.ValueUsagePage = (int)(usage >> 16);
            HIDDevParameter.ValueUsage = (int)(usage & 0xFFFF);
            Report report = (reportType == 1 ? item.OutputReports : item.FeatureReports).FirstOrDefault();
            if (report == null) return;
            HIDDevParameter.ValueReportID = report.ReportID;
            HIDDevParameter.ValueReportCount = (ushort)report.Length;
        }
    }
}
