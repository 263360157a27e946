using UnityEngine;

namespace Const {
	/// <summary>
	/// パズルに関する定数値
	/// </summary>
	public static class PazzleConst {

		// パズルのマスにかかるスケール
		public const float size = 1;

	}

	/// <summary>
	/// アプリ全体に関する定数値
	/// </summary>
	public static class AppConst {
		// Android用のアプリURL
		public const string AndroidURL = "";

		// iOS用のアプリURL
		public const string iOSURL = "";
	}
}
