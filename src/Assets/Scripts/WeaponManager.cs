using UnityEngine;

public class WeaponManager : MonoBehaviour
{
	public Bullet prefabBullet;
	public Mine prefabMine;

	private GameEngine gameEngine;

	private Bullet[][] playerBullets; // per player: the shots' bullets, then the rapid fire's
	private Bullet[] enemyBullets;
	private Mine[][] playerMines;
	private bool[] playerMineExplodedThisStep;

	const int autoFireInterval = 6; // in TimeSteps
	const int maxBulletsPerShot = 4; // primary, two of TripleShot and Backshot
	const int numShotBulletsPerPlayer = GameData.bulletLife / autoFireInterval * maxBulletsPerShot;
	const int numBulletsPerMine = 5;
	const int numRapidFireBulletsPerPlayer = GameData.maxMines * numBulletsPerMine;
	const int turretFireInterval = 50; // in TimeSteps, the fastest that an enemy fires
	const int numBulletsPerEnemy = GameData.bulletLife / turretFireInterval + 1;

	void Awake()
	{
		gameEngine = FindObjectOfType(typeof(GameEngine)) as GameEngine;

		playerBullets = new Bullet[GameData.maxPlayers][];
		playerMines = new Mine[GameData.maxPlayers][];
		playerMineExplodedThisStep = new bool[GameData.maxPlayers];

		for (int p = 0; p < GameData.maxPlayers; p++)
		{
			playerBullets[p] = new Bullet[numShotBulletsPerPlayer + numRapidFireBulletsPerPlayer];
			for (int i = 0; i < playerBullets[p].Length; i++)
			{
				playerBullets[p][i] = CreateBullet(p, "Player" + (p + 1) + "Bullet" + i);
			}

			playerMines[p] = new Mine[GameData.maxMines];
			for (int i = 0; i < playerMines[p].Length; i++)
			{
				playerMines[p][i] = CreateMine((Player.Index)p, "Player" + (p + 1) + "Mine" + i);
			}
		}

		enemyBullets = new Bullet[gameEngine.enemyManager.enemies.Length * numBulletsPerEnemy];
		for (int i = 0; i < enemyBullets.Length; i++)
		{
			enemyBullets[i] = CreateBullet((int)Player.Index.Invalid, "EnemyBullet" + i);
		}
	}

	private Bullet CreateBullet(int owningPlayerIdx, string bulletName)
	{
		Bullet bullet = Instantiate(prefabBullet);
		bullet.name = bulletName;
		bullet.transform.parent = transform;
		bullet.gameEngine = gameEngine;
		bullet.owningPlayerIdx = owningPlayerIdx;
		bullet.gameObject.SetActive(true); // Awake must run before the first Fire
		bullet.Deactivate();
		return bullet;
	}

	private Mine CreateMine(Player.Index playerIndex, string mineName)
	{
		Mine mine = Instantiate(prefabMine);
		mine.name = mineName;
		mine.transform.parent = transform;
		mine.gameEngine = gameEngine;
		mine.playerIndex = playerIndex;
		mine.owningPlayerIdx = (int)playerIndex;
		mine.gameObject.SetActive(true);
		mine.Deactivate();
		return mine;
	}

	public void ManualFixedUpdate()
	{
		for (int p = 0; p < playerMines.Length; p++)
		{
			playerMineExplodedThisStep[p] = false;
			for (int i = 0; i < playerMines[p].Length; i++)
			{
				Mine mine = playerMines[p][i];
				if (mine.life > 0)
				{
					mine.ManualFixedUpdate();
					if (mine.life <= 0)
					{
						playerMineExplodedThisStep[p] = true;
					}
				}
			}
		}

		for (int p = 0; p < playerBullets.Length; p++)
		{
			for (int i = 0; i < playerBullets[p].Length; i++)
			{
				Bullet bullet = playerBullets[p][i];
				if (bullet.life > 0)
				{
					bullet.ManualFixedUpdate();
				}
			}
		}

		for (int i = 0; i < enemyBullets.Length; i++)
		{
			Bullet bullet = enemyBullets[i];
			if (bullet.life > 0)
			{
				bullet.ManualFixedUpdate();
			}
		}
	}

	public bool WeaponsAreEnabledForCurrentGameMode()
	{
		return gameEngine.gameSetup.weaponsOn; // GameEngine turns them on for Mission Coop and Dogfight
	}

	public bool IsFirstBulletFreeForPlayer(Player.Index playerIndex)
	{
		return playerBullets[(int)playerIndex][0].life <= 0;
	}

	// Rapid fire (laser, spiral, a mine's blast) has bullets of its own, and when all are out it takes the oldest,
	// so it never uses up the shots' bullets nor the first one that OneShot waits for.
	public Bullet GetFreeBulletForPlayer(Player.Index playerIndex, bool rapidFire)
	{
		Bullet[] bullets = playerBullets[(int)playerIndex];

		if (!rapidFire)
		{
			for (int i = 0; i < numShotBulletsPerPlayer; i++)
			{
				if (bullets[i].life <= 0)
				{
					return bullets[i];
				}
			}
			return null;
		}

		int oldest = numShotBulletsPerPlayer;
		for (int i = numShotBulletsPerPlayer; i < bullets.Length; i++)
		{
			if (bullets[i].life <= 0)
			{
				return bullets[i];
			}
			if (bullets[i].life < bullets[oldest].life)
			{
				oldest = i;
			}
		}
		return bullets[oldest];
	}

	public Bullet GetFreeBulletForEnemy()
	{
		for (int i = 0; i < enemyBullets.Length; i++)
		{
			if (enemyBullets[i].life <= 0)
			{
				return enemyBullets[i];
			}
		}
		return null;
	}

	public Mine GetFreeMineForPlayer(Player.Index playerIndex)
	{
		Mine[] mines = playerMines[(int)playerIndex];
		for (int i = 0; i < mines.Length; i++)
		{
			if (mines[i].life <= 0)
			{
				return mines[i];
			}
		}
		return null;
	}

	public void DoCollisionTestsAgainstAllEnemies()
	{
		Enemy[] enemies = gameEngine.enemyManager.enemies;

		for (int p = 0; p < playerBullets.Length; p++)
		{
			for (int i = 0; i < playerBullets[p].Length; i++)
			{
				Bullet bullet = playerBullets[p][i];
				for (int e = 0; e < enemies.Length && bullet.life > 0; e++)
				{
					Enemy enemy = enemies[e];
					if (enemy.gameObject.activeSelf && enemy.alive && enemy.HitTest(bullet))
					{
						break;
					}
				}
			}

			for (int i = 0; i < playerMines[p].Length && !playerMineExplodedThisStep[p]; i++)
			{
				Mine mine = playerMines[p][i];
				for (int e = 0; e < enemies.Length && mine.life > 0; e++)
				{
					Enemy enemy = enemies[e];
					if (enemy.gameObject.activeSelf && enemy.alive && enemy.HitTest(mine))
					{
						ExplodeMine(mine);
						break;
					}
				}
			}
		}
	}

	public bool DoCollisionTestsAgainst(Ship ship)
	{
		if (ship.podInvulnerability > 0 || ship.respawnInvulnerability > 0)
		{
			return false;
		}

		for (int i = 0; i < enemyBullets.Length; i++)
		{
			Bullet bullet = enemyBullets[i];
			if (bullet.life > 0 && ship.HitTest(bullet))
			{
				bullet.Deactivate();
				return true;
			}
		}

		if (WeaponsAreEnabledForCurrentGameMode() && gameEngine.gameSetup.gameMode != GameMode.MissionCoop)
		{
			for (int p = 0; p < playerBullets.Length; p++)
			{
				if (p != (int)ship.playerIndex)
				{
					for (int i = 0; i < playerBullets[p].Length; i++)
					{
						Bullet bullet = playerBullets[p][i];
						if (bullet.life > 0 && ship.HitTest(bullet))
						{
							bullet.Deactivate();
							return true;
						}
					}

					for (int i = 0; i < playerMines[p].Length && !playerMineExplodedThisStep[p]; i++)
					{
						Mine mine = playerMines[p][i];
						if (mine.life > 0 && ship.HitTest(mine))
						{
							ExplodeMine(mine);
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	// A replay gives each exploding mine all of its player's bullet events of that step, so only one of a player's mines explodes per step.
	private void ExplodeMine(Mine mine)
	{
		mine.Explode();
		playerMineExplodedThisStep[mine.owningPlayerIdx] = true;
	}

	public void ResetToInitialStateForReplay()
	{
		for (int p = 0; p < playerBullets.Length; p++)
		{
			for (int i = 0; i < playerBullets[p].Length; i++)
			{
				playerBullets[p][i].Deactivate();
			}

			for (int i = 0; i < playerMines[p].Length; i++)
			{
				Mine mine = playerMines[p][i];
				if (mine.IsInvoking("Deactivate"))
				{
					mine.CancelInvoke("Deactivate");
				}
				mine.Deactivate();
			}

			playerMineExplodedThisStep[p] = false;
		}

		for (int i = 0; i < enemyBullets.Length; i++)
		{
			enemyBullets[i].Deactivate();
		}
	}
}
