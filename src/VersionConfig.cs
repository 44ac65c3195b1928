/*
 * Picks which version settings the game uses by reading the inside version_config.txt first and
 * then the outside one, keeping one parsed key/value set in m_ConfigDic for the version
 * properties. onLoaded fires once that choice is made, and IsNeedInitRes records whether the
 * inside set won. LoadFirstLoad is a separate chain that sets IsNeedLoadZip from whether the
 * outside zip_config.txt can be read, then fires onZipLoaded. SaveConfig writes the current
 * versions back to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class VersionConfig {
		private const string KEY_PACKAGE_VERSION = "PACKAGE_VERSION";
		private const string KEY_RES_VERSION = "RES_VERSION";
		private const string KEY_APPSTORE_VERSION = "APPSTORE_VERSION";
		/// <summary>
		/// Starts empty and is later replaced by reference with the inside or outside dictionary,
		/// so the RES_VERSION setter writes into whichever set was chosen.
		/// </summary>
		private static Dictionary<string, string> m_ConfigDic = new Dictionary<string, string>();
		private static Dictionary<string, string> m_InsideConfigDic = new Dictionary<string, string>();
		private static Dictionary<string, string> m_OutsideConfigDic = new Dictionary<string, string>();
		public static Action onLoaded;
		public static Action onZipLoaded;
		private static bool m_IsNeedInitRes;
		private static bool m_IsNeedLoadZip;

		public static string APPSTORE_VERSION {
			get {
				// Returns a default ("0" here, "-1" for the other two) while the key is absent,
				// for example before loading finishes.
				return m_ConfigDic.ContainsKey(KEY_APPSTORE_VERSION) ? m_ConfigDic[KEY_APPSTORE_VERSION] : "0";
			}
		}

		public static string PACKAGE_VERSION {
			get {
				return m_ConfigDic.ContainsKey(KEY_PACKAGE_VERSION) ? m_ConfigDic[KEY_PACKAGE_VERSION] : "-1";
			}
		}

		public static string RES_VERSION {
			get {
				return m_ConfigDic.ContainsKey(KEY_RES_VERSION) ? m_ConfigDic[KEY_RES_VERSION] : "-1";
			}
			set {
				m_ConfigDic[KEY_RES_VERSION] = value;
			}
		}

		public static bool IsNeedInitRes {
			get { return m_IsNeedInitRes; }
			set { m_IsNeedInitRes = value; }
		}

		public static bool IsNeedLoadZip {
			get { return m_IsNeedLoadZip; }
			set { m_IsNeedLoadZip = value; }
		}

		public VersionConfig () {
		}

		public static void Load () {
			string insidePath = ResPathManager.GetInsideResPath(string.Empty, "version_config.txt");
			// On failure only a tip is shown and onLoaded is never invoked.
			LResources.GetInstance().ReqText(insidePath, new LOnReqTextCallback(OnInsideConfigLoad), new LOnFailedCallback(() => {
				UpgradeTips.Instance.SetTips("加载内部 version_config.txt 失败！" + ResPathManager.GetInsideResPath(string.Empty, "version_config.txt"));
			}), null);
		}

		public static void LoadFirstLoad () {
			string zipConfigPath = ResPathManager.GetOutsideResPath(string.Empty, "zip_config.txt");
			LResources.GetInstance().ReqText(zipConfigPath, new LOnReqTextCallback(OnLoadFirstLoad), new LOnFailedCallback(() => {
				Debug.LogWarning("加载外部 zip_config.txt 失败！" + ResPathManager.GetOutsideResPath(string.Empty, "zip_config.txt"));
				// Only whether the file can be read matters; on success its text is ignored.
				// onZipLoaded must be assigned first, since Invoke on null throws.
				m_IsNeedLoadZip = true;
				onZipLoaded.Invoke();
			}), null);
		}

		public static void OnLoadFirstLoad (string text) {
			m_IsNeedLoadZip = false;
			onZipLoaded.Invoke();
		}

		private static void OnInsideConfigLoad (string text) {
			Debug.LogWarning("Inside VersionConfig : " + text);
			m_InsideConfigDic.Clear();
			FileTool.ParseKeyValueText(text, ref m_InsideConfigDic);
			string outsidePath = ResPathManager.GetOutsideResPath(string.Empty, "version_config.txt");
			LResources.GetInstance().ReqText(outsidePath, new LOnReqTextCallback(OnOutsideConfigLoad), new LOnFailedCallback(() => {
				Debug.LogWarning("加载外部 version_config.txt 失败！" + ResPathManager.GetOutsideResPath(string.Empty, "version_config.txt"));
				m_IsNeedInitRes = true;
				// With no outside file, the inside set is used and resources are flagged for init.
				m_ConfigDic = m_InsideConfigDic;
				onLoaded.Invoke();
			}), null);
		}

		private static void OnOutsideConfigLoad (string text) {
			Debug.LogWarning("Outside VersionConfig : " + text);
			m_OutsideConfigDic.Clear();
			FileTool.ParseKeyValueText(text, ref m_OutsideConfigDic);
			// Both files need both keys as integers; a missing key or bad number throws here, and
			// onLoaded then never fires.
			long insideResVersion = long.Parse(m_InsideConfigDic[KEY_RES_VERSION]);
			long outsideResVersion = long.Parse(m_OutsideConfigDic[KEY_RES_VERSION]);
			long insidePackageVersion = long.Parse(m_InsideConfigDic[KEY_PACKAGE_VERSION]);
			long outsidePackageVersion = long.Parse(m_OutsideConfigDic[KEY_PACKAGE_VERSION]);
			Debug.LogWarning("内部资源版本号：" + insideResVersion);
			Debug.LogWarning("外部资源版本号：" + outsideResVersion);
			// Inside wins if either number is higher: inside RES 5, PACKAGE 2 against outside RES
			// 7, PACKAGE 1 picks inside, because 2 > 1.
			if (insideResVersion > outsideResVersion || insidePackageVersion > outsidePackageVersion) {
				m_IsNeedInitRes = true;
				m_ConfigDic = m_InsideConfigDic;
			} else {
				m_ConfigDic = m_OutsideConfigDic;
			}
			onLoaded.Invoke();
		}

		public static void SaveConfig () {
			Debug.Log("保存版本配置！" + ResPathManager.ResDicCheckPath + "version_config.txt");
			try {
				FileStream stream = new FileStream(ResPathManager.ResDicCheckPath + "version_config.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite);
				// Truncates any existing file so a shorter write leaves no old bytes behind;
				// APPSTORE_VERSION is not written.
				stream.SetLength(0L);
				StreamWriter writer = new StreamWriter(stream);
				writer.WriteLine("PACKAGE_VERSION=" + PACKAGE_VERSION);
				writer.WriteLine("RES_VERSION=" + RES_VERSION);
				writer.Flush();
				writer.Close();
			} catch (Exception e) {
				// Any I/O error quits the application.
				Debug.Log("发生错误：" + e.Message);
				Application.Quit();
			}
		}
	}
