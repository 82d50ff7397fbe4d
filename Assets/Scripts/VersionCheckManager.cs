using UnityEngine;

/// <summary>
/// 連携アプリのインストールチェックを行うコンポーネント.
/// </summary>
public class VersionCheckManager : AbstractManager<VersionCheckManager> {
    /// <summary>
    /// 連携アプリのインストール促進ページを表示しないならtrue.
    /// </summary>
    public bool IsDisableLinkAppInstall = true;

    /// <summary>
    /// バージョンチェッククラスのインスタンス.
    /// </summary>
    private NorvetroVersionCheck versionCheck;

    /// <summary>
    /// バージョンチェックを開始.
    /// </summary>
    public void StartVersionCheck() {
        // Only a NorvetroVersionCheck on this same GameObject is used. Without one no check runs
        // and the flag keeps its current value, true by default.
        versionCheck = GetComponent<NorvetroVersionCheck>();
        if (versionCheck != null) {
            versionCheck.CheckNeedInstall(OnFinishedVersionCheck);
        }
    }

    /// <summary>
    /// バージョンチェック終了時に呼ばれます.
    /// </summary>
    /// <param name="result">
    /// 連携アプリのインストール促進ページを表示しない場合はtrue、そうでなければfalse.
    /// </param>
    private void OnFinishedVersionCheck(bool result) {
        IsDisableLinkAppInstall = result;
    }
}
