/*
 * Builds the whole game object tree in code, then passes standard input to Player.Play. Managers
 * go under a "Scene" root and scene and quiz templates under a "Prefabs" root, and both roots
 * start inactive. Helpers wire everything up: Create makes positioned children, Button, Text and
 * Shield add the needed sprite, collider or text components, and Set writes serialized fields by
 * reflection. Only "Scene" is activated at the end, so no component wakes before its fields are
 * filled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲームの起動.
/// Unityのシーンファイルとプレハブが作るものをコードで組み立て、プレイヤーに渡す.
/// 絵と音はプレースホルダ（スプライト名と空のクリップ）.
/// </summary>
public static class GameMain {
	/// <summary>
	/// 鬼ごっこのパネル位置（0が一番上のひし形）.
	/// </summary>
	private static readonly Vector2[] panelPositions = {
		new Vector2(0, 0), new Vector2(-1, -1), new Vector2(1, -1), new Vector2(-2, -2), new Vector2(0, -2), new Vector2(2, -2),
		new Vector2(-1, -3), new Vector2(1, -3), new Vector2(3, -3), new Vector2(0, -4), new Vector2(2, -4), new Vector2(1, -5),
	};

	/// <summary>
	/// 鬼ごっこのパネルの隣接関係.
	/// </summary>
	private static readonly int[][] adjacentPanels = {
		new[] { 1, 2 }, new[] { 0, 3, 4 }, new[] { 0, 4, 5 }, new[] { 1, 6 }, new[] { 1, 2, 6, 7 }, new[] { 2, 7, 8 },
		new[] { 3, 4, 9 }, new[] { 4, 5, 9, 10 }, new[] { 5, 10 }, new[] { 6, 7, 11 }, new[] { 7, 8, 11 }, new[] { 9, 10 },
	};

	/// <summary>
	/// The scene is fully built and activated before standard input is handed to Player.Play.
	/// </summary>
	public static void Main(string[] args) {
		BuildScene();
		Player.Play(System.Console.In);
	}

	/// <summary>
	/// シーンを組み立てて起動する.
	/// 非アクティブな親の下で組み立ててからアクティブにするので、Awakeの時には全フィールドが設定済み.
	/// </summary>
	public static void BuildScene() {
		// Prefabs is never activated here, so templates under it never run Awake or Update
		// themselves; they exist to be referenced through fields.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		// Scene stays inactive until the end of BuildScene, so no manager's Awake runs while Set
		// is still filling fields.
		var scene = new GameObject("Scene");
		scene.SetActive(false);

		Create("ApplicationManager", scene).AddComponent<ApplicationManager>();
		Create("RealTimeManager", scene).AddComponent<RealTimeManager>();
		Create("PlayerManager", scene).AddComponent<PlayerManager>();
		Create("SoundManager", scene).AddComponent<SoundManager>();
		Create("LocalizedTextManager", scene).AddComponent<LocalizedTextManager>();
		var versionCheck = Create("VersionCheckManager", scene);
		versionCheck.AddComponent<VersionCheckManager>();
		versionCheck.AddComponent<NorvetroVersionCheck>();

		// フェード.
		var fadeManager = Create("FadeManager", scene).AddComponent<FadeManager>();
		// The controller is a child of the manager, and its reference goes into the manager's
		// fadeController field by reflection.
		var fadeController = Create("FadeController", fadeManager.gameObject).AddComponent<FadeController>();
		Set(fadeManager, "fadeController", fadeController);
		var fadeSprite = Create("FadeSprite", fadeController.gameObject);
		fadeSprite.AddComponent<tk2dSprite>().SetSprite("fade");
		fadeSprite.AddComponent<tk2dSpriteColor>();
		fadeController.SpriteObject = fadeSprite;
		fadeController.FadeCamera = Create("FadeCamera", fadeController.gameObject).AddComponent<Camera>();
		fadeController.FadeCamera.depth = FadeController.DefaultDepth;
		// Local z sets the layering used throughout: the fade collider sits at -10, dialogs at -6,
		// the dialog shield at -5, and scene shields at -1.
		fadeController.fadeCollider = Create("FadeCollider", fadeController.gameObject, -10f).AddComponent<BoxCollider>();

		// ダイアログ.
		var dialogManager = Create("DialogManager", scene).AddComponent<DialogManager>();
		Set(dialogManager, "dialogParent", Create("DialogParent", dialogManager.gameObject, -6f));
		// The three dialog templates differ only in object name; CreateDialog gives each the same
		// frame, texts and three buttons.
		Set(dialogManager, "dialogPrefab", CreateDialog("Dialog", prefabs));
		Set(dialogManager, "dialogOneLinePrefab", CreateDialog("DialogOneLine", prefabs));
		Set(dialogManager, "dialogThreeLinePrefab", CreateDialog("DialogThreeLine", prefabs));
		Set(dialogManager, "shieldCollider", Shield(dialogManager.gameObject, -5f));

		// シーン.
		var sceneManager = Create("SceneManager", scene).AddComponent<SceneManager>();
		Set(sceneManager, "sceneRoot", Create("SceneRoot", sceneManager.gameObject));
		// The four scene templates keep the order title, story, game, clear, and any lookup by
		// position in this array depends on that order.
		Set(sceneManager, "scenePrefabs", new GameObject[] {
			CreateTitleScene(prefabs), CreateStoryScene(prefabs), CreateGameScene(prefabs), CreateClearScene(prefabs),
		});

		scene.SetActive(true);
	}

	/// <summary>
	/// Builds one dialog template: a sliced frame sprite on the root, title and message texts, and
	/// three buttons, each with a child label.
	/// </summary>
	private static GameObject CreateDialog(string name, GameObject parent) {
		var dialog = Create(name, parent).AddComponent<Dialog>();
		dialog.gameObject.AddComponent<tk2dSlicedSprite>().SetSprite("dialog_frame");
		Set(dialog, "titleText", Text("Title", dialog.gameObject));
		Set(dialog, "messageText", Text("Message", dialog.gameObject));
		// Field names come from the button name: "Positive" gives positiveButton and
		// positiveLabel. If a name does not match a field in Dialog, Set throws
		// MissingFieldException.
		foreach (var buttonName in new[] { "Positive", "Negative", "Neutral" }) {
			var button = Button(buttonName + "Button", dialog.gameObject, "dialog_button");
			Set(dialog, buttonName.ToLower() + "Button", button);
			Set(dialog, buttonName.ToLower() + "Label", Text("Label", button.gameObject));
		}
		return dialog.gameObject;
	}

	/// <summary>
	/// The title template has two buttons and a banner button, each built as a sprite, box collider
	/// and tk2dButton.
	/// </summary>
	private static GameObject CreateTitleScene(GameObject prefabs) {
		var title = Create("Title", prefabs).AddComponent<TitleScene>();
		Set(title, "newGameButton", Button("NewGameButton", title.gameObject, "title_new_game"));
		Set(title, "continueButton", Button("ContinueButton", title.gameObject, "title_continue"));
		Set(title, "linkAppBanner", Button("LinkAppBanner", title.gameObject, "link_app_banner"));
		return title.gameObject;
	}

	private static GameObject CreateStoryScene(GameObject prefabs) {
		var story = Create("Story", prefabs).AddComponent<StoryScene>();
		Set(story, "storyRoot", Create("StoryRoot", story.gameObject));

		// ストーリーのプレハブ: 章ごとに一文を表示し、タッチを待って章を終える.
		var storyObject = Create("StoryAnimation", prefabs);
		var animator = storyObject.AddComponent<Animator>();
		storyObject.AddComponent<tk2dSprite>();
		storyObject.AddComponent<tk2dSpriteAnimationKey>();
		storyObject.AddComponent<StoryAnimatorController>();
		storyObject.AddComponent<SentenceHandler>();
		var chapterController = storyObject.AddComponent<ChapterController>();
		var chapter = Create("Chapter", storyObject);
		var animation = chapter.AddComponent<Animation>();
		// ChapterController gets a one-element array, so the chapter's AnimationPlayer is the only
		// player, at index 0.
		Set(chapterController, "animationPlayers", new[] { chapter.AddComponent<AnimationPlayer>() });
		// For each index i this adds clip "Chapter"+i and Animator state "Story"+i of length 0.5.
		// At time 0 the state fires Play with "0,"+i and SetSpriteId with "story_"+i, and at 0.5
		// it fires FinishSentence. If MaxStoryCount were 3, states Story0 to Story2 would exist,
		// and StoryAnimatorController.PlayScene(2) would play Story2, which carries "0,2" and
		// "story_2". The "Story" prefix must match StoryAnimatorController's StoryStateName.
		for (int i = 0; i < GameDefine.MaxStoryCount; ++i) {
			animation.AddClip("Chapter" + i);
			animator.AddState("Story" + i, 0.5f, "next", "StoryEnd")
				.AddEvent(0f, "Play", "0," + i)
				.AddEvent(0f, "SetSpriteId", "story_" + i)
				.AddEvent(0.5f, "FinishSentence");
		}
		// One shared StoryEnd state fires FinishChapter at 0.5.
		animator.AddState("StoryEnd", 0.5f).AddEvent(0.5f, "FinishChapter");
		Set(story, "storyPrefab", storyObject);
		return story.gameObject;
	}

	private static GameObject CreateGameScene(GameObject prefabs) {
		var game = Create("Game", prefabs).AddComponent<GameScene>();
		Set(game, "quizRoot", Create("QuizRoot", game.gameObject));
		Set(game, "startEffectParent", Create("StartEffectParent", game.gameObject, -2f));
		Set(game, "hintButton", Button("HintButton", game.gameObject, "hint_button"));
		Set(game, "titleButton", Button("TitleButton", game.gameObject, "title_button"));
		Set(game, "shieldCollider", Shield(game.gameObject, -1f));
		// The start effect lives under Prefabs with a one-second state; the game scene holds it as
		// a template in startEffectPrefab.
		Set(game, "startEffectPrefab", CreateEffect("StartEffect", prefabs, 1f));
		// Ten quiz templates in a fixed order. The sea toggle quiz gets 12 pictures and the
		// radical quiz gets 8. The number passed to CreateTextBoxQuiz (1 or 2) decides whether the
		// quiz gets a textBox field or a textBoxes array.
		Set(game, "quizPrefabs", new GameObject[] {
			CreateToggleQuiz<ToggleButtonQuiz_Sea>(prefabs, new[] { "fish", "dog", "octopus", "cat", "tree", "crab", "whale", "car", "bird", "flower", "starfish", "house" }),
			CreateToggleQuiz<ToggleButtonQuiz_FishRadical>(prefabs, new[] { "語", "鮭", "鯛", "話", "鰯", "鮪", "鯉", "詩" }),
			CreatePictureMatchingQuiz(prefabs),
			CreateTextBoxQuiz<TextBoxQuiz_LineShape>(prefabs, 1),
			CreateTextBoxQuiz<TextBoxQuiz_Initial>(prefabs, 2),
			CreateTextBoxQuiz<TextBoxQuiz_Pachimon>(prefabs, 1),
			CreateSlotQuiz(prefabs),
			CreateTagGameQuiz(prefabs),
			CreateDialQuiz(prefabs),
			CreateCylinderQuiz(prefabs),
		});
		return game.gameObject;
	}

	private static GameObject CreateClearScene(GameObject prefabs) {
		var clear = Create("Clear", prefabs).AddComponent<ClearScene>();
		// The clear effect is created under Prefabs and then moved under the Clear template, so it
		// is part of that scene's own hierarchy, unlike the start effect.
		var effect = CreateEffect("ClearEffect", prefabs, 2f);
		effect.transform.parent = clear.transform;
		Set(clear, "clearEffectObject", effect);
		return clear.gameObject;
	}

	/// <summary>
	/// 一度だけ再生されるエフェクト（ステート1つのAnimatorと終了チェック）.
	/// </summary>
	private static GameObject CreateEffect(string name, GameObject parent, float length) {
		// The object name serves as both its sprite name and its single Animator state name;
		// AnimatorStateChecker then reports when that state's normalized time reaches 1.
		var effect = Create(name, parent);
		effect.AddComponent<tk2dSprite>().SetSprite(name);
		effect.AddComponent<Animator>().AddState(name, length);
		effect.AddComponent<AnimatorStateChecker>();
		return effect;
	}

	/// <summary>
	/// Makes one ToggleButton per picture, named Toggle0, Toggle1 and so on; for "fish" the sprites
	/// are fish_on and fish_off, and the button starts with the _off one. The quiz object is named
	/// after type T.
	/// </summary>
	private static GameObject CreateToggleQuiz<T>(GameObject prefabs, string[] pictures) where T : QuizBase {
		var quiz = Create(typeof(T).Name, prefabs).AddComponent<T>();
		var toggles = new ToggleButton[pictures.Length];
		for (int i = 0; i < pictures.Length; ++i) {
			toggles[i] = Button("Toggle" + i, quiz.gameObject, pictures[i] + "_off").gameObject.AddComponent<ToggleButton>();
			Set(toggles[i], "onSpriteName", pictures[i] + "_on");
			Set(toggles[i], "offSpriteName", pictures[i] + "_off");
		}
		Set(quiz, "toggleButtons", toggles);
		Set(quiz, "judgeButton", Button("JudgeButton", quiz.gameObject, "judge_button"));
		return quiz.gameObject;
	}

	private static GameObject CreatePictureMatchingQuiz(GameObject prefabs) {
		var quiz = Create("PictureMatchingQuiz", prefabs).AddComponent<PictureMatchingQuiz>();
		var slides = new SpriteSlideButton[9];
		for (int i = 0; i < slides.Length; ++i) {
			// Nine slide buttons all start blank and cycle through blank, fish, shellfish and
			// jewel in that order, so index 0 means blank.
			slides[i] = Button("Slide" + i, quiz.gameObject, "blank").gameObject.AddComponent<SpriteSlideButton>();
			Set(slides[i], "spriteNames", new[] { "blank", "fish", "shellfish", "jewel" });
		}
		Set(quiz, "spriteSlideButtons", slides);
		Set(quiz, "judgeButton", Button("JudgeButton", quiz.gameObject, "judge_button"));
		return quiz.gameObject;
	}

	private static GameObject CreateTextBoxQuiz<T>(GameObject prefabs, int count) where T : QuizBase {
		var quiz = Create(typeof(T).Name, prefabs).AddComponent<T>();
		var textBoxes = new TextBox[count];
		for (int i = 0; i < count; ++i) {
			textBoxes[i] = Button("TextBox" + i, quiz.gameObject, "text_box").gameObject.AddComponent<TextBox>();
			Set(textBoxes[i], "inputText", Text("Text", textBoxes[i].gameObject));
		}
		// A quiz with one box gets a single textBox field and any other count gets a textBoxes
		// array. The count must match the fields the quiz type declares, or Set throws
		// MissingFieldException.
		if (count == 1) {
			Set(quiz, "textBox", textBoxes[0]);
		} else {
			Set(quiz, "textBoxes", textBoxes);
		}
		Set(quiz, "judgeButton", Button("JudgeButton", quiz.gameObject, "judge_button"));
		return quiz.gameObject;
	}

	/// <summary>
	/// Builds five dials, Dial0 to Dial4, each with a number text and up and down buttons. Every
	/// caller gets its own new set.
	/// </summary>
	private static Dial[] CreateDials(GameObject quiz) {
		var dials = new Dial[5];
		for (int i = 0; i < dials.Length; ++i) {
			dials[i] = Create("Dial" + i, quiz).AddComponent<Dial>();
			Set(dials[i], "numberText", Text("Number", dials[i].gameObject));
			Set(dials[i], "upButton", Button("Dial" + i + "Up", dials[i].gameObject, "dial_up"));
			Set(dials[i], "downButton", Button("Dial" + i + "Down", dials[i].gameObject, "dial_down"));
		}
		return dials;
	}

	private static GameObject CreateSlotQuiz(GameObject prefabs) {
		var quiz = Create("SlotQuiz", prefabs).AddComponent<SlotQuiz>();
		Set(quiz, "slotStartButton", Button("SlotStartButton", quiz.gameObject, "slot_start"));
		var reels = new ReelController[5];
		var stops = new tk2dButton[5];
		// Reels and stop buttons are paired by index: SlotStop i is made in the same pass as Reel
		// i, and each reel's text mesh sits on the reel object itself.
		for (int i = 0; i < reels.Length; ++i) {
			reels[i] = Create("Reel" + i, quiz.gameObject).AddComponent<ReelController>();
			Set(reels[i], "reelText", reels[i].gameObject.AddComponent<tk2dTextMesh>());
			stops[i] = Button("SlotStop" + i, quiz.gameObject, "slot_stop");
		}
		Set(quiz, "reels", reels);
		Set(quiz, "slotStopButtons", stops);
		Set(quiz, "dials", CreateDials(quiz.gameObject));
		Set(quiz, "judgeButton", Button("JudgeButton", quiz.gameObject, "judge_button"));
		return quiz.gameObject;
	}

	private static GameObject CreateTagGameQuiz(GameObject prefabs) {
		var quiz = Create("TagGameQuiz", prefabs).AddComponent<TagGameQuiz>();
		Set(quiz, "resetButton", Button("ResetButton", quiz.gameObject, "reset_button"));
		Set(quiz, "howToPlayButton", Button("HowToPlayButton", quiz.gameObject, "how_to_play_button"));
		Set(quiz, "shieldCollider", Shield(quiz.gameObject, -1f));
		// One panel per entry in panelPositions, twelve in all. Each panel is a pressable box with
		// a PanelBlink clip, character, floor and effect sprites, and its position on the diamond
		// grid.
		var panels = new TagGameFloorPanel[panelPositions.Length];
		for (int i = 0; i < panels.Length; ++i) {
			var panel = Create("Panel" + i, quiz.gameObject);
			panel.AddComponent<BoxCollider>();
			panel.AddComponent<tk2dButton>();
			panel.AddComponent<Animation>().AddClip("PanelBlink");
			panels[i] = panel.AddComponent<TagGameFloorPanel>();
			Set(panels[i], "characterSprite", Create("Character", panel).AddComponent<tk2dSprite>());
			Set(panels[i], "floorSprite", Create("Floor", panel).AddComponent<tk2dSprite>());
			var effect = Create("Effect", panel);
			effect.AddComponent<tk2dSprite>().SetSprite("panel_effect");
			Set(panels[i], "effectSprite", effect);
			Set(panels[i], "panelPosition", panelPositions[i]);
		}
		// Neighbours are wired in a second pass because every panel must exist first. For example,
		// panel 0 gets panels 1 and 2, and panel 4 gets 1, 2, 6 and 7. Each link in adjacentPanels
		// appears from both sides, and linked panels are always one step apart diagonally in
		// panelPositions.
		for (int i = 0; i < panels.Length; ++i) {
			var adjacent = new List<TagGameFloorPanel>();
			foreach (var index in adjacentPanels[i]) {
				adjacent.Add(panels[index]);
			}
			Set(panels[i], "adjacentPanels", adjacent);
		}
		Set(quiz, "floorPanels", panels);
		return quiz.gameObject;
	}

	private static GameObject CreateDialQuiz(GameObject prefabs) {
		var quiz = Create("DialQuiz", prefabs).AddComponent<DialQuiz>();
		Set(quiz, "dials", CreateDials(quiz.gameObject));
		Set(quiz, "judgeButton", Button("JudgeButton", quiz.gameObject, "judge_button"));
		return quiz.gameObject;
	}

	private static GameObject CreateCylinderQuiz(GameObject prefabs) {
		var quiz = Create("CylinderQuiz", prefabs).AddComponent<CylinderQuiz>();
		// Each field name is also the sprite name, and the object name is the same with its first
		// letter in upper case, so leftPourButton becomes LeftPourButton.
		foreach (var buttonName in new[] { "leftPourButton", "rightPourButton", "leftDrainButton", "rightDrainButton", "moveToRightButton", "moveToLeftButton" }) {
			Set(quiz, buttonName, Button(char.ToUpper(buttonName[0]) + buttonName.Substring(1), quiz.gameObject, buttonName));
		}
		foreach (var waterName in new[] { "leftWater", "rightWater" }) {
			var water = Create(char.ToUpper(waterName[0]) + waterName.Substring(1), quiz.gameObject);
			// GaugeController is added before LerpedGauge, which requires it, and drives the water
			// sprite on the same object.
			var gauge = water.AddComponent<GaugeController>();
			Set(gauge, "gaugeSprite", water.AddComponent<tk2dSprite>());
			gauge.GetComponent<tk2dSprite>().SetSprite("water");
			Set(quiz, waterName, water.AddComponent<LerpedGauge>());
		}
		Set(quiz, "shieldCollider", Shield(quiz.gameObject, -1f));
		return quiz.gameObject;
	}

	/// <summary>
	/// Every object here is built through Create: it is parented under parent, with local x and y
	/// at 0 and the given z.
	/// </summary>
	private static GameObject Create(string name, GameObject parent, float z = 0f) {
		var obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(0f, 0f, z);
		return obj;
	}

	/// <summary>
	/// A button is a sprite, a box collider and a tk2dButton on one object.
	/// </summary>
	private static tk2dButton Button(string name, GameObject parent, string spriteName) {
		var obj = Create(name, parent);
		obj.AddComponent<tk2dSprite>().SetSprite(spriteName);
		obj.AddComponent<BoxCollider>();
		return obj.AddComponent<tk2dButton>();
	}

	/// <summary>
	/// 後ろへの入力を受け付けなくするコライダ.
	/// </summary>
	private static BoxCollider Shield(GameObject parent, float z) {
		return Create("Shield", parent, z).AddComponent<BoxCollider>();
	}

	private static tk2dTextMesh Text(string name, GameObject parent) {
		return Create(name, parent).AddComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// インスペクタで設定するフィールドに値を入れる.
	/// </summary>
	private static void Set(object target, string fieldName, object value) {
		// The loop walks from the runtime type up through each base type, because GetField with
		// these flags does not return private fields declared on a base class; the first match
		// wins. If no type declares the name, it throws MissingFieldException, so a misspelled
		// name fails during BuildScene instead of leaving a field null.
		for (var type = target.GetType(); type != null; type = type.BaseType) {
			var field = type.GetField(fieldName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (field != null) {
				// A value of the wrong type makes SetValue throw ArgumentException.
				field.SetValue(target, value);
				return;
			}
		}
		throw new System.MissingFieldException(target.GetType().Name, fieldName);
	}
}
