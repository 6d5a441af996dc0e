/*
 * Gathers device details from two sources. One is a comma-separated file named by the DeviceFile
 * app setting, which SysVersion and Firmware index into. The other is WMI queries through
 * identifier, which DeviceName and Sn use. Os and Language read the process environment instead.
 * SysVersion and Firmware read and split the file again on every call.
 */
namespace MelnoNia.Helper
{
	using System;
	using System.Configuration;
	using System.IO;
	using System.Management;
	using System.Threading;

	public class DeviceHelper
	{
		/// <summary>
		/// 服务已经把设备信息预先以逗号分隔写在一个文件里
		/// </summary>
		/// <returns></returns>
		public static string[] ArrDeviceInfo()	
		{
			string deviceInfoPath = ConfigurationManager.AppSettings["DeviceFile"];
			string[] ArrDeviceInformation = null;
			try
			{
				// With no DeviceFile setting the result stays null, so SysVersion and Firmware
				// return an empty string.
				if (!string.IsNullOrEmpty(deviceInfoPath))
				{
					ArrDeviceInformation = File.ReadAllText(deviceInfoPath).Split(',');
				}

			}
			catch (Exception)
			{
				ArrDeviceInformation = null;
				throw new Exception("NPS服务生成设备信息失败或服务启动问题!");
			}
			return ArrDeviceInformation;
		}

		public static string DeviceName()
		{
			string deviceName = string.Empty;
			try
			{
				deviceName = identifier("Win32_ComputerSystem", "Model");
				// A fixed substring is removed from the model and the rest is trimmed; any failure
				// returns null instead of throwing.
				deviceName = deviceName.Replace("MateBook", "").Trim();
			}
			catch (Exception)
			{
			    deviceName = null;
			}
			
			return deviceName;
		}

		public static string DeviceType()
		{
			return DeviceName();
		}

		public static string SysVersion()
		{
		 
			string sysVersion = string.Empty;
			string[] arrDeviceInfo = ArrDeviceInfo();
			if (arrDeviceInfo != null)
			{
				try
				{
				    // Takes the third field. A file with fewer fields throws, and that error is
				    // rewrapped as a plain Exception carrying the original text.
				    sysVersion = arrDeviceInfo[2];
				}
				catch (Exception ex)
				{
					throw new Exception(ex.ToString());
				}
			}
			return sysVersion;
		}

		public static string Sn()
		{	 
			string sn = identifier("Win32_BIOS", "SerialNumber").Trim();
			if (sn.Length > 128)
			{
			    sn = sn.Substring(0, 127);
			}
			return sn;
		}

		public static string Os()
		{	 
			return Environment.OSVersion.ToString();
		}

		public static string Firmware()
		{
		 
			string firmware = string.Empty;
			string[] arrDeviceInfo = ArrDeviceInfo();
			if (arrDeviceInfo != null)
			{
				try
				{
				    firmware =  arrDeviceInfo[5];
				}
				catch (Exception ex)
				{
					throw new Exception(ex.ToString());
				}
			}
			return firmware;
		}

		/// <summary>
		/// 取当前线程的语言信息
		/// </summary>
		/// <returns></returns>
		public static string Language()	
		{
		 
			return Thread.CurrentThread.CurrentCulture.Name;

		}

		public static string identifier(string wmiClass, string wmiProperty)
		{
			string result = "";
			using (ManagementClass mc = new ManagementClass(wmiClass))
			using (ManagementObjectCollection moc = mc.GetInstances())
			{
				// The loop stops at the first instance whose property reads without throwing, even
				// if its value is empty. An instance that throws is skipped and disposed like the
				// rest. BIOSVersion holds a string array, so its second entry is taken. With no
				// instances, or when every one throws, the empty string is returned.
				foreach (ManagementObject mo in moc)
				{
					//Only get the first one
					if (result == "")
					{
						try
						{
							if (wmiProperty == "BIOSVersion")
							{
								
								result = ((string[])mo[wmiProperty])[1];
								
							}
							else
							{
								result = mo[wmiProperty].ToString();
							}

							break;
						}
						catch (Exception)
						{
							
						}
						finally
						{
							mo.Dispose();
						}
					}
				}
			}
			return result;
		}

	}
}
