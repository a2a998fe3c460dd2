/*
 * Wraps one registry key under HKEY_LOCAL_MACHINE whose path is fixed when the object is built.
 * Each method opens the key fresh and disposes it before returning, so no handle is held between
 * calls. Errors are caught, logged through LogErrorMsg, and turned into null, false or 0 instead
 * of being thrown. Reads treat a missing key the same way as a failure.
 */
using System;
using Microsoft.Win32;
using BeltaRia.Util;

namespace BeltaRia
{
	public class LocalReg
	{
		/// <summary>
		/// Every path in this class is relative to HKEY_LOCAL_MACHINE.
		/// </summary>
		private Microsoft.Win32.RegistryKey _baseReg = Microsoft.Win32.Registry.LocalMachine;
		private bool LogError = true;
		private string _root = "";

		public LocalReg(string root)
		{
			this._root = root;
		}

		public object ReadValue(string ValueName)
		{
			using (RegistryKey rk = _baseReg.OpenSubKey(_root))
			{
				// A missing key returns null, the same result as a failed read or an absent value.
				if (rk == null) return null;
				try
				{
					// The value name is upper-cased before the lookup; GetValue returns null when
					// no such value exists.
					return rk.GetValue(ValueName.ToUpper());
				}
				catch (Exception e)
				{
					LogErrorMsg(e, "Reading value:" + ValueName);
					return null;
				}
			}
		}

		public bool WriteValue(string ValueName, object Value)
		{
			try
			{
				// CreateSubKey opens the key for writing and creates it, along with any missing
				// parents, when it does not yet exist.
				using (RegistryKey rk = _baseReg.CreateSubKey(_root))
					rk.SetValue(ValueName, Value);
				return true;
			}
			catch (Exception e)
			{
				LogErrorMsg(e, "Writing value:" + ValueName);
				return false;
			}
		}

		public bool DeleteValue(string ValueName)
		{
			try
			{
				// Opening with CreateSubKey means the key exists afterwards, even when only a
				// delete was requested.
				using (RegistryKey rk = _baseReg.CreateSubKey(_root))
				{
					if (rk == null) return true;
					// RegistryKey.DeleteValue throws when the value is absent, so a missing value
					// makes this method return false.
					rk.DeleteValue(ValueName);
				}
				return true;
			}
			catch (Exception e)
			{
				LogErrorMsg(e, "Deleting value: " + ValueName);
				return false;
			}
		}

		public bool DeleteKeyTree()
		{
			try
			{
				bool exists;
				using (RegistryKey rk = _baseReg.OpenSubKey(_root))
					exists = rk != null;
				// DeleteSubKeyTree throws on a missing key, so existence is checked first and a
				// missing key counts as success.
				if (exists)
					_baseReg.DeleteSubKeyTree(_root);
				return true;
			}
			catch (Exception e)
			{
				LogErrorMsg(e, "Deleting key tree: " + _root);
				return false;
			}
		}

		public int SubKeyCount()
		{
			try
			{
				using (RegistryKey rk = _baseReg.OpenSubKey(_root))
				{
					if (rk != null)
						return rk.SubKeyCount;
					else
						return 0;
				}
			}
			catch (Exception e)
			{
				LogErrorMsg(e, "Geting count of {0}'s subkeys: " + _root);
				return 0;
			}
		}

		public string[] GetSubKeyNames()
		{

			try
			{
				using (RegistryKey rk = _baseReg.OpenSubKey(_root))
				{
					if (rk != null)
						return rk.GetSubKeyNames();
					else
						return null;
				}
			}
			catch (Exception e)
			{
				LogErrorMsg(e, "Geting {0}'s subkeys: " + _root);
				return null;
			}
		}

		public string[] GetValueNames()
		{

			try
			{
				using (RegistryKey rk = _baseReg.OpenSubKey(_root))
				{
					if (rk != null)
						return rk.GetValueNames();
					else
						return null;
				}
			}
			catch (Exception e)
			{
				LogErrorMsg(e, "Geting {0}'s subkeys: " + _root);
				return null;
			}
		}

		public int ValueCount()
		{
			try
			{
				using (RegistryKey rk = _baseReg.OpenSubKey(_root))
				{
					if (rk != null)
						return rk.ValueCount;
					else
						return 0;
				}
			}
			catch (Exception e)
			{
				LogErrorMsg(e, "Get count of {0}'s value: " + _root);
				return 0;
			}
		}

		private void LogErrorMsg(Exception e, string Title)
		{
			// Logging depends on LogError, which is set to true here and never changed.
			if (LogError)
				LogHelper.Error(string.Format("LocalReg: {0} \n, \t {1} ", Title, e.Message), null);
		}
	}
}
