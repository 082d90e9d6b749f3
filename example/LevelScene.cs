// The one blank layout of every level scene (Mission1-27, Race1-9, Dogfight1-3, Gravitation1-18) and of TitleDemo:
// four landing pads along the bottom of an empty map, a base on each with its ship landed on it, crates on the pads,
// persistent pods in a column above the first pad, three gates in a column above the second, enemies high up.
using UnityEngine;

public static class LevelScene
{
	public const int mapWidth = 512;
	public const int mapHeight = 384;
	public const int padY = 8;
	public const int padHeight = 4;
	public const int padWidth = 96;
	public static readonly int[] padX = { 16, 144, 272, 400 };
	public const int baseOffsetX = 8;
	public const int baseWidth = 24;
	public const int shipOffsetX = 12;
	public static readonly int[] crateOffsetX = { 56, 76 };
	public const int gateGap = 40;
	public static readonly int[] gateY = { 56, 104, 152 };
	public static readonly int[] podY = { 48, 80, 112 };
	public static readonly PodType[] podTypes = { PodType.ExtraLife, PodType.TripleShot, PodType.Mines };
	public static readonly Enemy.EnemyType[] enemyTypes = { Enemy.EnemyType.QuadShield, Enemy.EnemyType.FastBall, Enemy.EnemyType.SlowBall, Enemy.EnemyType.Turret };
	static readonly int[] enemyBodyExtents = { 4, 3, 5, 4 };

	const int numHeadings = 36;
	const int numExplosionFrames = 8;
	const int numCrates = 8;

	// Ship i, its base and race start point i: landed on base i, where Ship.DoOnBaseCheck finds a ship on a base.
	public static Vector3 ShipPosition(int i)
	{
		return new Vector3(padX[i] + shipOffsetX, padY + padHeight - 2, 0f);
	}

	// GameEngine.Start reads what the Start of ShipManager, Ship and Map set up, so these come first.
	public static void Build()
	{
		GameData gameData = GameData.Instance;

		Ships();
		Map();
		EnemyManager enemyManager = Enemies();
		CrateManager crateManager = Crates();
		PodManager podManager = Pods();
		GameEngine gameEngine = Engine();
		crateManager.gameEngine = gameEngine;
		podManager.gameEngine = gameEngine;

		// As when Unity loads a scene, what looks for the GameEngine in Awake wakes with the GameEngine there.
		foreach (Enemy enemy in enemyManager.enemies)
		{
			enemy.gameObject.SetActive(true);
		}
		foreach (Crate crate in crateManager.crateArray)
		{
			crate.gameObject.SetActive(true);
		}
		foreach (Pod pod in podManager.podArray)
		{
			pod.gameObject.SetActive(true);
		}
	}

	// --- The scene ---

	static ShipManager Ships()
	{
		return Blank.Add<ShipManager>(null, "ShipManager", m =>
		{
			m.spritesAlive = Repeat(ShipSprite(), numHeadings);
			m.spritesThrust = Blank.Sprites(numHeadings, 15, 15);
			m.spritesExploding = Blank.Sprites(numExplosionFrames, 15, 15);
			for (int i = 0; i < 4; i++)
			{
				int index = i;
				Blank.Add<Ship>(m.transform, "Ship" + (i + 1), s =>
				{
					s.gameObject.tag = "ShipP" + (index + 1);
					s.transform.position = ShipPosition(index);
					s.playerIndex = (Player.Index)index;
					s.spriteRenderer = s.gameObject.AddComponent<SpriteRenderer>();
					s.audioSource = s.gameObject.AddComponent<AudioSource>();
					Blank.Fill(s);
				});
			}
		});
	}

	static Map Map()
	{
		GameObject go = Blank.Child(null, "Map", false);
		go.AddComponent<SpriteRenderer>().sprite = MapSprite();
		Map map = go.AddComponent<Map>();
		go.AddComponent<TileMap>();
		map.type = MapType.Classic;

		map.bases = new GameObject[4];
		map.raceStartPoints = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			map.bases[i] = Blank.Renderer(go.transform, "Base" + (i + 1), Blank.Sprite(1, 1)).gameObject;
			map.bases[i].transform.position = new Vector3(padX[i] + baseOffsetX, padY, 0f);
			map.bases[i].transform.localScale = new Vector3(baseWidth, padHeight, 1f);
			map.raceStartPoints[i] = Blank.Child(go.transform, "RaceStartPoint" + (i + 1));
			map.raceStartPoints[i].transform.position = ShipPosition(i);
		}

		map.gates = new Gate[gateY.Length];
		for (int i = 0; i < gateY.Length; i++)
		{
			int index = i;
			map.gates[i] = Blank.Add<Gate>(go.transform, "Gate" + (i + 1), g =>
			{
				g.gateIndex = index;
				g.srPostLeft = Blank.Renderer(g.transform, "PostLeft", Blank.Sprite(8, 8));
				g.srPostRight = Blank.Renderer(g.transform, "PostRight", Blank.Sprite(8, 8));
				g.srPostLeft.transform.position = new Vector3(padX[1] + shipOffsetX - gateGap / 2 + 4, gateY[index], 0f);
				g.srPostRight.transform.position = new Vector3(padX[1] + shipOffsetX + gateGap / 2 + 4, gateY[index], 0f);
			});
		}

		GateFlash gateFlash = Host.CreatePrefab("GateFlash").AddComponent<GateFlash>();
		gateFlash.spritesNormal = Blank.Sprites(gateY.Length, 8, 8);
		gateFlash.spritesLit = Blank.Sprites(gateY.Length, 8, 8);
		Blank.Fill(gateFlash);
		map.gateFlashPrefab = gateFlash;
		map.borderPrefab = Host.CreatePrefab("Border");
		map.borderPrefab.AddComponent<MeshRenderer>();

		go.SetActive(true);
		return map;
	}

	// Enemies, crates and pods are held back until the GameEngine is there (see Build).
	static EnemyManager Enemies()
	{
		return Blank.Add<EnemyManager>(null, "EnemyManager", m =>
		{
			m.spritesArms = Blank.Sprites(4, 3, 3);
			m.spritesExploding = Blank.Sprites(numExplosionFrames, 15, 15);
			m.damageFlashTime = 10;
			m.enemies = new Enemy[enemyTypes.Length * 2];
			for (int i = 0; i < m.enemies.Length; i++)
			{
				int type = i % enemyTypes.Length;
				int extent = enemyBodyExtents[type];
				Vector3 position = new Vector3(48 + i * 56, enemyTypes[type] == Enemy.EnemyType.Turret ? mapHeight - 16 : mapHeight - 64 - i % 2 * 24, 0f);
				m.enemies[i] = Blank.Add<Enemy>(m.transform, "Enemy" + (i + 1), e =>
				{
					e.transform.position = position;
					e.gameObject.AddComponent<AudioSource>();
					e.enemyType = enemyTypes[type];
					e.spriteBody = Blank.Sprite(2 * extent + 1, 2 * extent + 1);
					e.srBody = Blank.Renderer(e.transform, "Body");
					e.srBody.transform.localPosition = new Vector3(-extent, -extent, 0f);
					if (e.enemyType == Enemy.EnemyType.QuadShield)
					{
						e.srArms = Blank.Renderers(e.transform, "Arm", 4);
						e.movingArms = new GameObject[4];
						for (int a = 0; a < 4; a++)
						{
							e.movingArms[a] = e.srArms[a].gameObject;
						}
					}
					Blank.Fill(e);
				}, false);
			}
		});
	}

	// Crate i lies on pad i + 1 (two to a pad) and belongs to the base on that pad.
	static CrateManager Crates()
	{
		return Blank.Add<CrateManager>(null, "CrateManager", m =>
		{
			m.crateSprites = Blank.Sprites(1, 6, 6);
			m.crateArray = new Crate[numCrates];
			for (int i = 0; i < numCrates; i++)
			{
				int pad = (i + 1) % 4;
				Vector3 position = new Vector3(padX[pad] + crateOffsetX[i / 4], padY + padHeight, 0f);
				m.crateArray[i] = Blank.Add<Crate>(m.transform, "Crate" + (i + 1), c =>
				{
					c.transform.position = position;
					c.playerBaseIndex = (Player.Index)pad;
					c.spriteRenderer = c.gameObject.AddComponent<SpriteRenderer>();
					c.audioSource = c.gameObject.AddComponent<AudioSource>();
					Blank.Fill(c);
				}, false);
			}
		});
	}

	static PodManager Pods()
	{
		return Blank.Add<PodManager>(null, "PodManager", m =>
		{
			Sprite[] podSprites = Blank.Sprites(16, 9, 9);
			m.podArray = new Pod[podTypes.Length + 1];
			for (int i = 0; i < m.podArray.Length; i++)
			{
				bool persistent = i < podTypes.Length;
				Vector3 position = persistent ? new Vector3(padX[0] + shipOffsetX + 3, podY[i], 0f) : new Vector3(-20f, 0f, 0f);
				PodType podType = persistent ? podTypes[i] : PodType.Blank;
				m.podArray[i] = Blank.Add<Pod>(m.transform, persistent ? "Pod" + (i + 1) : "RandomPod", p =>
				{
					p.transform.position = position;
					p.persistent = persistent;
					p.podType = podType;
					p.podSprites = podSprites;
					p.spriteRenderer = p.gameObject.AddComponent<SpriteRenderer>();
					p.gameObject.AddComponent<AudioSource>().clip = Blank.Clip();
				}, false);
			}
			m.randomPod = m.podArray[podTypes.Length];
		});
	}

	static GameEngine Engine()
	{
		return Blank.Add<GameEngine>(null, "GameEngine", e =>
		{
			e.gameObject.AddComponent<AudioSource>();
			e.prefabAudioManager = AudioManagerPrefab();
			e.prefabCameraManager = CameraManagerPrefab();
			e.prefabWeaponManager = WeaponManagerPrefab();
			e.prefabReplayManager = Host.CreatePrefab("ReplayManager").AddComponent<ReplayManager>();
			e.prefabInGameOSD = InGameOSDPrefab();
			Blank.Fill(e);
		});
	}

	// --- The GameEngine's prefabs ---

	static AudioManager AudioManagerPrefab()
	{
		GameObject prefab = Host.CreatePrefab("AudioManager");
		prefab.AddComponent<AudioSource>();
		AudioManager audioManager = prefab.AddComponent<AudioManager>();
		audioManager.ambientTracks = new AudioClip[] { Blank.Clip() };
		audioManager.actionTracks = new AudioClip[] { Blank.Clip() };
		audioManager.resultsTrack = Blank.Clip();
		return audioManager;
	}

	// The cameras are off in the prefab: CameraManager.ActivateGameCameras turns on those in play, and they wake then.
	static CameraManager CameraManagerPrefab()
	{
		GameObject prefab = Host.CreatePrefab("CameraManager");
		CameraManager cameraManager = prefab.AddComponent<CameraManager>();
		PlayerOSD playerOSD = PlayerOSDPrefab();
		for (int i = 0; i < 4; i++)
		{
			int index = i;
			Blank.Add<GameCamera>(prefab.transform, "GameCamera" + (i + 1), c =>
			{
				c.transform.localPosition = new Vector3(0f, 0f, -10f);
				c.theCamera = c.gameObject.AddComponent<Camera>();
				c.playerIndex = (Player.Index)index;
				c.prefabPlayerOSD = playerOSD;
			}, false);
		}
		return cameraManager;
	}

	static WeaponManager WeaponManagerPrefab()
	{
		GameObject bullet = Host.CreatePrefab("Bullet");
		bullet.AddComponent<SpriteRenderer>();
		GameObject mine = Host.CreatePrefab("Mine");
		mine.AddComponent<SpriteRenderer>();
		mine.AddComponent<AudioSource>().clip = Blank.Clip();
		WeaponManager weaponManager = Host.CreatePrefab("WeaponManager").AddComponent<WeaponManager>();
		weaponManager.prefabBullet = bullet.AddComponent<Bullet>();
		weaponManager.prefabMine = mine.AddComponent<Mine>();
		weaponManager.prefabMine.spriteNormal = Blank.Sprite(3, 3);
		weaponManager.prefabMine.spriteFlash = Blank.Sprite(3, 3);
		return weaponManager;
	}

	// The in-game OSD's camera is the main camera of a level.
	static InGameOSD InGameOSDPrefab()
	{
		GameObject prefab = Host.CreatePrefab("InGameOSD");
		prefab.tag = "MainCamera";
		prefab.transform.position = new Vector3(0f, 0f, -10f);
		prefab.AddComponent<Camera>();
		prefab.AddComponent<AudioSource>();
		InGameOSD osd = prefab.AddComponent<InGameOSD>();
		osd.splitLine = Blank.Renderers(prefab.transform, "SplitLine", 2);
		osd.missionStarsOSD = Blank.Add<MissionStarsOSD>(prefab.transform, "MissionStarsOSD", Blank.Fill);
		osd.prefabLeaderboardOSD = FrontEndScenes.Leaderboard(Host.CreatePrefab("LeaderboardOSD").transform, null);
		Blank.Fill(osd);
		return osd;
	}

	static PlayerOSD PlayerOSDPrefab()
	{
		GameObject prefab = Host.CreatePrefab("PlayerOSD");
		PlayerOSD osd = prefab.AddComponent<PlayerOSD>();
		osd.spritesGameResult = Blank.Sprites(7, 16, 8);
		osd.spritesGameResultBig = Blank.Sprites(7, 32, 16);
		osd.spritesTinyDigit = Blank.Sprites(10, 4, 5);
		osd.spritesCrates = Blank.Sprites(1, 6, 6);
		osd.srCargoHold = Blank.Renderers(prefab.transform, "CargoHold", GameData.maxShipCrates);
		osd.spritesRaceGate = Blank.Sprites(gateY.Length, 8, 8);
		osd.spritesExtraLives = Blank.Sprites(GameData.maxLives - 1, 8, 8);
		osd.spritesMineOSD = Blank.Sprites(GameData.maxMines, 8, 8);
		osd.srEdgeMarkerBase = Blank.Renderers(prefab.transform, "EdgeMarkerBase", 4);
		osd.srEdgeMarkerShip = Blank.Renderers(prefab.transform, "EdgeMarkerShip", 3);
		osd.prefabTouchButtons = TouchButtonsPrefab();
		Blank.Fill(osd);
		return osd;
	}

	// Positions from the corner (or centre) each button keeps to, and diameters, before scaling for the screen.
	static TouchButtons TouchButtonsPrefab()
	{
		GameObject prefab = Host.CreatePrefab("TouchButtons");
		TouchButtons touchButtons = prefab.AddComponent<TouchButtons>();
		Transform t = prefab.transform;
		touchButtons.buttons = new TouchButton[]
		{
			Button(t, TouchButton.ButtonID.RotateLeft, TouchButton.ButtonFunction.RotateLeft, TouchButton.ButtonJustify.BottomLeft, 60f, 60f, 96f),
			Button(t, TouchButton.ButtonID.RotateRight, TouchButton.ButtonFunction.RotateRight, TouchButton.ButtonJustify.BottomLeft, 170f, 60f, 96f),
			Button(t, TouchButton.ButtonID.Fire1_L, TouchButton.ButtonFunction.Fire1, TouchButton.ButtonJustify.BottomLeft, 60f, 170f, 96f),
			Button(t, TouchButton.ButtonID.Fire2_L, TouchButton.ButtonFunction.Fire2, TouchButton.ButtonJustify.BottomLeft, 170f, 170f, 96f),
			Button(t, TouchButton.ButtonID.Thrust, TouchButton.ButtonFunction.Thrust, TouchButton.ButtonJustify.BottomRight, -60f, 60f, 96f),
			Button(t, TouchButton.ButtonID.ReverseThrust, TouchButton.ButtonFunction.ReverseThrust, TouchButton.ButtonJustify.BottomRight, -170f, 60f, 96f),
			Button(t, TouchButton.ButtonID.Fire1_R, TouchButton.ButtonFunction.Fire1, TouchButton.ButtonJustify.BottomRight, -60f, 170f, 96f),
			Button(t, TouchButton.ButtonID.Fire2_R, TouchButton.ButtonFunction.Fire2, TouchButton.ButtonJustify.BottomRight, -170f, 170f, 96f),
			Button(t, TouchButton.ButtonID.Airbrake, TouchButton.ButtonFunction.Airbrake, TouchButton.ButtonJustify.BottomRight, -60f, 280f, 96f),
			Button(t, TouchButton.ButtonID.Pause, TouchButton.ButtonFunction.Pause, TouchButton.ButtonJustify.TopRight, -24f, -24f, 24f),
			Button(t, TouchButton.ButtonID.ViewRotate, TouchButton.ButtonFunction.ViewRotate, TouchButton.ButtonJustify.Center, 0f, 0f, 64f),
			Button(t, TouchButton.ButtonID.ResetToDefault, TouchButton.ButtonFunction.ResetToDefault, TouchButton.ButtonJustify.TopRightCenter, 0f, 0f, 64f)
		};
		return touchButtons;
	}

	static TouchButton Button(Transform parent, TouchButton.ButtonID id, TouchButton.ButtonFunction function, TouchButton.ButtonJustify justify, float x, float y, float diameter)
	{
		return Blank.Add<TouchButton>(parent, id.ToString(), b =>
		{
			b.transform.localPosition = new Vector3(x, y, 0f);
			b.transform.localScale = new Vector3(diameter, diameter, 1f);
			b.spriteRenderer = b.gameObject.AddComponent<SpriteRenderer>();
			b.spriteRenderer.sprite = Blank.Sprite(16, 16);
			b.buttonID = id;
			b.buttonFunction = function;
			b.buttonJustify = justify;
		});
	}

	// --- Blank art ---

	// The level's texture: empty but for the four landing pads under the bases.
	static Sprite MapSprite()
	{
		Color[] pixels = new Color[mapWidth * mapHeight];
		for (int pad = 0; pad < 4; pad++)
		{
			for (int y = padY; y < padY + padHeight; y++)
			{
				for (int x = padX[pad]; x < padX[pad] + padWidth; x++)
				{
					pixels[y * mapWidth + x] = Color.grey;
				}
			}
		}
		Texture2D texture = new Texture2D(mapWidth, mapHeight);
		texture.SetPixels(pixels);
		return Sprite.Create(texture, new Rect(0f, 0f, mapWidth, mapHeight), Vector2.zero);
	}

	// A ship's 15x15 cell: an 11x11 body with two clear rows and columns around it, where its feet meet the ground.
	static Sprite ShipSprite()
	{
		Color[] pixels = new Color[15 * 15];
		for (int y = 2; y < 13; y++)
		{
			for (int x = 2; x < 13; x++)
			{
				pixels[y * 15 + x] = Color.white;
			}
		}
		Texture2D texture = new Texture2D(15, 15);
		texture.SetPixels(pixels);
		return Sprite.Create(texture, new Rect(0f, 0f, 15f, 15f), Vector2.zero);
	}

	static Sprite[] Repeat(Sprite sprite, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = sprite;
		}
		return sprites;
	}
}
