/*
 * Plays all sound effects and music. Awake creates one child object for sound effects and another
 * holding the single music AudioSource, then loads each effect clip into its own AudioSource over
 * several frames. A music change fades the current track out over BGMFadeTime before loading the
 * next clip from Resources and unloading the old one. Downloaded clips are played directly and are
 * never unloaded. Turning music off remembers the track and fades it, and turning it back on
 * restarts it; the on/off flags act as 0-or-1 multipliers on the volumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サウンドの一括管理を行うコンポーネント.
/// </summary>
public class SoundManager : AbstractManager<SoundManager> {
    #region SEのテーブルリスト.
    /// <summary>
    /// Start and Count bound the range. Loading runs from SE_PM_001 up to, but not including,
    /// Count, so Start never gets a source and Count is only the end marker. Members added before
    /// Count are loaded automatically, and each name must match a clip under Sounds/SE.
    /// </summary>
    public enum eSETable {
        Start = 0,
        SE_PM_001,
        SE_PM_002,
        SE_PM_003,
        SE_PM_004,
        SE_PM_005,
        SE1218,
        SE1307,
        SE1204,
        SE1215,
        SE1260,
        SE1247,
        SE1222,
        SE1121,
        SE1127,
        SE1259,
        SE1020,
        JIN_PM_01,
        JIN_PM_02,
        SE0469,
        SE0955,
        SE0956,
        SE0963,
        SE0964,
        SE1202,
        SE1203,
        SE1206,
        SE1207,
        SE1208,
        SE1213,
        SE1216,
        SE1217,
        SE1229,
        SE1231,
        SE1233,
        SE1234,
        SE1235,
        SE1236,
        SE1237,
        SE1238,
        SE1241,
        SE1256,
        SE1257,
        SE1265,
        SE1275,
        SE1312,
        SE1313,
        SE1360,
        SE1387,
        SE_PM_006b,
        SE_PM_006c,
        SE_PM_006d,
        SE_PM_006e,
        SE_PM_007,
        SE_PM_008,
        SE_PM_009,
        SE_PM_010,
        SE_PM_011,
        SE_PM_012,
        SE_PM_013a,
        SE_PM_013b,
        SE_PM_013c,
        SE_PM_013d,
        SE_PM_014a,
        SE_PM_014b,
        SE_PM_014c,
        SE_PM_015,
        SE_PM_015_50,
        SE_PM_016,
        SE_PM_017,
        SE_PM_018,
        SE_PM_019,
        SE_PM_020a,
        SE_PM_020b,
        SE_PM_021,
        SE_PM_022,
        JIN_PM_03,
        JIN_PM_04,
        JIN_PM_05,
        SE_PM_023,
        SE_PM_024,

        Count,
	};
	#endregion

	#region BGMのテーブルリスト.
	/// <summary>
	/// None means no music is playing. GetGameBGMId relies on member order, mapping game sound id n
	/// to the member whose value is 2 + n.
	/// </summary>
	public enum eBGMTable {
        None = 0,
        BGM_PM_01,
        BGM_PM_02,
        BGM_PM_03,
        BGM_PM_04,
        BGM_PM_05,
        BGM_PM_06a,
        BGM_PM_06c,
        BGM_PM_07,
        BGM_Download,
        BGM_PM_12,
        BGM_PM_13,
        BGM_PM_16,
        BGM_PM_17,
        BGM_PM_11,
        BGM_PM_14,
        BGM_PM_15,
	};
	#endregion
	
	/// <summary>
	/// BGMのフェードアウトにかける時間.
	/// </summary>
	private const float BGMFadeTime = 0.5f;
	
	/// <summary>
	/// サウンドを再生する子オブジェクト.
	/// </summary>
	private GameObject soundPlayer;
	
	/// <summary>
	/// BGMを再生する子オブジェクト.
	/// </summary>
	private GameObject bgmPlayer;
	
	/// <summary>
	/// SEデータテーブル.
	/// </summary>
	private Dictionary<eSETable, AudioSource> seList;
	
	/// <summary>
	/// 再生されているBGMのソース.
	/// </summary>
	private AudioSource bgmSource;
	
	/// <summary>
	/// BGMのON/OFF.
	/// </summary>
	public bool BGMEnabled {
		get { return bgmEnabled; }
		set { 
			// Setting the same value does nothing, so repeated toggles do not restart the music.
			if (bgmEnabled == value) {
				return;
			}
			bgmEnabled = value;
			if (bgmSource != null) {
				if (bgmEnabled) {
					// A downloaded track cannot be reloaded by name, so it is restarted from the
					// clip still on the source; DisableBgmSource never unloads downloaded clips,
					// which keeps that clip there.
					if (stoppedBGM == eBGMTable.BGM_Download) {
						StopCoroutine("BGMFadeOut");
						Play(bgmSource.clip, stoppedBGM);
					} else if (stoppedBGM != eBGMTable.None) {
						// Replays the remembered track through the normal fade-and-load path. If
						// nothing was playing when music was turned off, nothing starts.
						PlayBGM(stoppedBGM);
					}
				} else {
					// Remembered before StopBGM, whose fade ends by setting playingBGM to None.
					stoppedBGM = playingBGM;
					StopBGM();
				}
			}
		}
	}
	/// <summary>
	/// BGMのON/OFF.
	/// </summary>
	private bool bgmEnabled = true;

	/// <summary>
	/// BGMをOFFにした時に再生していたBGM.
	/// </summary>
	private eBGMTable stoppedBGM;

	/// <summary>
	/// SEのON/OFF.
	/// </summary>
	public bool SEEnabled {
		get { return seEnabled; }
		set { seEnabled = value; }
	}
	/// <summary>
	/// SEのON/OFF.
	/// </summary>
	private bool seEnabled = true;	
	
	/// <summary>
	/// BGMの音量.
	/// </summary>
	public float BGMVolume {
		get { return bgmVolume; }
		set { bgmVolume = value; }
	}
	/// <summary>
	/// BGMの音量.
	/// </summary>
	private float bgmVolume = 0.2f;

	/// <summary>
	/// SEの音量.
	/// </summary>
	public float SEVolume {
		get { return seVolume; }
		set {	seVolume = value; }
	}
	/// <summary>
	/// SEの音量.
	/// </summary>
	private float seVolume = 0.36f;

	/// <summary>
	/// 再生しているBGM.
	/// </summary>
	public eBGMTable PlayingBGM {
		get { return playingBGM; }
	}
	private eBGMTable playingBGM;


	// ON/OFFから音量を計算するための係数.
	private float bgmFactor { get { return bgmEnabled? 1f : 0f;	} }
	/// <summary>
	/// These turn the on/off flags into 0 or 1 multipliers, so a disabled channel still plays, at
	/// volume 0.
	/// </summary>
	private float seFactor { get { return seEnabled? 1f : 0f; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake() {
		soundPlayer = new GameObject("SoundPlayer");
		soundPlayer.AdoptedChild(this.gameObject);
		
		bgmPlayer = new GameObject("BGMPlayer");
		bgmPlayer.AdoptedChild(this.gameObject);
		// This is the only music AudioSource, and every later music call reuses it.
		bgmSource = bgmPlayer.AddComponent<AudioSource>();
		
		LoadSE();
	}
	
	/// <summary>
	/// SEのロード.
	/// </summary>
	private void LoadSE() {
		seList = new Dictionary<eSETable, AudioSource>();
		StartCoroutine(LoadSETask());
	}
	
	private IEnumerator LoadSETask() {
		string rootPath = "Sounds/SE/";
		if (Application.HasProLicense()) {
			// Loads one clip per iteration asynchronously, yielding each frame until it is done,
			// so effects become playable one after another. Until an effect's turn comes, PlaySE
			// finds no entry for it and plays nothing.
			for (eSETable se = eSETable.SE_PM_001; se < eSETable.Count; se++) {
				ResourceRequest request = Resources.LoadAsync<AudioClip>(rootPath + se.ToString());
				while (request.isDone == false) {
					yield return 0;
				}
				yield return request;
				GameObject seObject	= new GameObject(se.ToString());
				var source			= seObject.AddComponent<AudioSource>();
				source.clip			= request.asset as AudioClip;
				source.loop			= false;
				source.volume		= seVolume * seFactor;
				seObject.AdoptedChild(soundPlayer);
				seList.Add(se, source);
			}
		} else {
			// Synchronous branch: all clips are loaded within this one call.
			for (eSETable se = eSETable.SE_PM_001; se < eSETable.Count; se++) {
				GameObject seObject	= new GameObject(se.ToString());
				var source			= seObject.AddComponent<AudioSource>();
				source.clip			= Resources.Load(rootPath + se.ToString()) as AudioClip;
				source.loop			= false;
				source.volume		= seVolume * seFactor;
				seObject.AdoptedChild(soundPlayer);
				seList.Add(se, source);
			}
		}
		
		// Once every effect is loaded, unused assets are released and a garbage collection is
		// forced.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// SEを再生.
	/// </summary>
	/// <param name="se">再生するSE.</param>
	/// <param name="loop">ループさせるならtrue, させないならfalse.</param>
	public void PlaySE(eSETable se, bool loop = false) {
		// Returns quietly if Awake has not run; effects not yet loaded are skipped by the key
		// check below.
		if (seList == null) {
			return;
		}
		if (seList.ContainsKey(se)) {
			// Volume is recomputed on every play, so changes to SEVolume and SEEnabled apply from
			// the next play of each effect.
			seList[se].volume = seVolume * seFactor;
			seList[se].loop = loop;
			seList[se].Play();
		}
	}

	/// <summary>
	/// SE（Seamlessは不可）を停止する.
	/// </summary>
	/// <param name="se">停止するSE.</param>
	public void StopSE(eSETable se) {
		if (seList == null) {
			return;
		}
		if (seList.ContainsKey(se)) {
			// Volume is also set to zero here; PlaySE restores it on the next play.
			seList [se].volume = 0;
			seList[se].Stop();
		}
	}
	
	/// <summary>
	/// 決定SEを再生.
	/// </summary>
	public void PlayDecide() {
		PlaySE(eSETable.SE_PM_001);
	}
	
	/// <summary>
	/// キャンセルSEを再生.
	/// </summary>
	public void PlayCancel() {
		PlaySE(eSETable.SE_PM_002);
	}
	
	/// <summary>
	/// BGMを再生.
	/// </summary>
	/// <param name="bgm">再生するBGM.</param>
	public void PlayBGM(eBGMTable bgm) {
		// Requesting the track that is already playing stops it at once. With the volume now 0,
		// the branch below reloads it from the start without a fade.
		if (playingBGM == bgm) {
			StopCoroutine("BGMFadeOut");
			DisableBgmSource();
		}
		// With no clip, or a source within 0.001 of silent, there is nothing to fade, so loading
		// begins at once; otherwise the current track fades out first.
		if ((bgmSource.clip == null) || (FloatEqual(bgmSource.volume, 0f))) {
			StartCoroutine(LoadBGM(bgm));
		} else {
			StartCoroutine(ReloadBGM(bgm));
		}
	}

	/// <summary>
	/// ダウンロードしたBGMを再生.
	/// </summary>
	/// <param name="bgm">再生するBGMのソース.</param>
	public void PlayBGM(AudioSource bgm) {
		// The request is dropped, not queued, while a downloaded track is playing or music is off.
		if (playingBGM == eBGMTable.BGM_Download) {
			return;
		}		
		if (!bgmEnabled) {
			return;
		}
		if ((bgmSource.clip == null) || (FloatEqual(bgmSource.volume, 0f))) {
			Play(bgm.clip, eBGMTable.BGM_Download);
		} else {
			StartCoroutine(ReloadBGM(bgm.clip));
		}
	}

	/// <summary>
	/// Every start of music passes through here: it stops the source, loops the clip at bgmVolume
	/// times the on/off factor and records which track is playing.
	/// </summary>
	private void Play(AudioClip source, eBGMTable playingId) {
		bgmSource.Stop();

		bgmSource.clip = source;
		bgmSource.gameObject.SetActive(true);
		bgmSource.loop = true;
		bgmSource.volume = bgmVolume * bgmFactor;
		bgmSource.Play();
		playingBGM = playingId;
	}
	
	/// <summary>
	/// BGMを停止する.
	/// </summary>
	public void StopBGM() {
		// The fade is started by name so that PlayBGM and BGMEnabled can stop it with
		// StopCoroutine using the same name.
		if (bgmSource != null) {
			StartCoroutine("BGMFadeOut");
		}
	}
	
	private IEnumerator LoadBGM(eBGMTable bgm) {
		// リソースを解放.
		if ((bgmSource.clip != null) && (playingBGM != eBGMTable.BGM_Download)) {
			bgmSource.Stop();
			Resources.UnloadAsset(bgmSource.clip);
		}
		// BGM再生する場合.
		if (bgmEnabled) {
			yield return 0;
			if (Application.HasProLicense()) {
				ResourceRequest request = Resources.LoadAsync<AudioClip>("Sounds/BGM/" + bgm.ToString());
				while (request.isDone == false) {
					yield return 0;
				}
				yield return request;
				bgmSource.clip = request.asset as AudioClip;
			} else {
				bgmSource.clip = Resources.Load("Sounds/BGM/" + bgm.ToString()) as AudioClip;
			}
			// リソースを解放.
			Resources.UnloadUnusedAssets();
			yield return 0;
			
			Play(bgmSource.clip, bgm);
		}
	}
	
	private IEnumerator ReloadBGM(eBGMTable bgm) {
		// Waits for the whole fade before loading, so two tracks never overlap.
		yield return StartCoroutine(BGMFadeOut());
		yield return StartCoroutine(LoadBGM(bgm));
	}

	private IEnumerator ReloadBGM(AudioClip clip) {
		yield return StartCoroutine(BGMFadeOut());
		Play(clip, eBGMTable.BGM_Download);
	}

	private IEnumerator BGMFadeOut() {
		bgmSource.volume = bgmVolume;
		float remainingTime = BGMFadeTime;
		while (0 < remainingTime) {
			// Scales the volume linearly from full to zero over BGMFadeTime; with the default
			// volume of 0.2, the volume is 0.1 when 0.25 s of the 0.5 s remain, which is about 30
			// frames at 60 fps.
			bgmSource.volume = remainingTime / BGMFadeTime * bgmVolume * bgmFactor;
			remainingTime -= Time.deltaTime;
			yield return 0;
		}
		DisableBgmSource();
	}

	private void DisableBgmSource() {
		bgmSource.volume = 0f;
		bgmSource.Stop();
		if ((bgmSource.clip != null) && (playingBGM != eBGMTable.BGM_Download)) {
			Resources.UnloadAsset(bgmSource.clip);
		}
		// Resets to None, so a later PlayBGM of the same track does not take the restart branch.
		playingBGM = eBGMTable.None;
	}
	
	/// <summary>
	/// ゲーム中BGMのIDを取得する.
	/// </summary>
	/// <param name="soundId">サウンドID.</param>
	/// <returns>BGMのID.</returns>
	public static eBGMTable GetGameBGMId(int soundId) {
		// Zero or negative ids map to BGM_PM_02. Other ids are offset by 2, so id 1 gives
		// BGM_PM_03 (value 3) and id 2 gives BGM_PM_04.
		if (soundId <= 0) {
			return eBGMTable.BGM_PM_02;
		} else {
			return (eBGMTable)(2 + soundId);
		}
	}

    private bool FloatEqual(float value, float equalValue) {
		const float EPSILON = 0.001f;

        // Open interval: true only when value lies strictly within 0.001 of equalValue.
        if (((equalValue - EPSILON) < value) && (value < (equalValue + EPSILON))) {
            return true;
        }

        return false;
    }
}
