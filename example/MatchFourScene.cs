// The hidden MatchFour scene: the Board with its holes, chip prefabs, texts, lever and two audio sources (music, then effects).
using UnityEngine;

public static class MatchFourScene
{
	public const int columns = 7;
	public const int rows = 6;
	public const int holeSize = 20;
	public static readonly Vector3 holeBottomLeft = new Vector3(-60, -50, 0);

	public static void Build()
	{
		GameObject cameraObject = Blank.Child(null, "Main Camera", false);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -10);
		cameraObject.AddComponent<Camera>();
		cameraObject.SetActive(true);

		Blank.Add<Board>(null, "Board", b =>
		{
			b.width = columns;
			b.height = rows;

			Transform holes = Blank.Child(b.transform, "Holes").transform;
			Sprite hole = Blank.Sprite(holeSize, holeSize, Color.black);
			for (int row = 0; row < rows; row++)
			{
				for (int column = 0; column < columns; column++)
				{
					SpriteRenderer sr = Blank.Renderer(holes, "Hole" + column + "_" + row, hole);
					sr.transform.position = holeBottomLeft + new Vector3(column * holeSize, row * holeSize, 0);
					if (row == 0 && column == 0)
					{
						b.srHoleBottomLeft = sr;
					}
				}
			}

			b.srLeverBar = Blank.Renderer(b.transform, "LeverBar", Blank.Sprite(1, 1));
			b.srLeverBar.transform.position = new Vector3(100, -30, 0);
			b.srLeverBar.transform.localScale = new Vector3(4, 60, 1);
			b.srLeverTab = Blank.Renderer(b.transform, "LeverTab", Blank.Sprite(8, 6));
			b.srLeverTab.transform.position = new Vector3(100, 2, 0);

			b.prefabRedChip = Chip("RedChip", Color.red);
			b.prefabYellowChip = Chip("YellowChip", Color.yellow);

			b.textMain = Blank.Text(b.transform, "TextMain");
			b.textMain.justify = PixelText.Justify.Center;
			b.textMain.transform.position = new Vector3(0, 96, 0);
			b.textP1 = Blank.Text(b.transform, "TextP1", 48);
			b.textP1.justify = PixelText.Justify.Center;
			b.textP1.transform.position = new Vector3(0, 84, 0);
			b.textP2 = Blank.Text(b.transform, "TextP2", 48);
			b.textP2.justify = PixelText.Justify.Center;
			b.textP2.transform.position = new Vector3(0, 72, 0);
			b.textHelp = Blank.Text(b.transform, "TextHelp");

			b.gameObject.AddComponent<AudioSource>().clip = Blank.Clip();
			b.gameObject.AddComponent<AudioSource>();
			b.audioHits = new AudioClip[] { Blank.Clip(), Blank.Clip(), Blank.Clip() };
			Blank.Fill(b);
		});
	}

	static GameObject Chip(string name, Color color)
	{
		GameObject chip = Host.CreatePrefab(name);
		chip.AddComponent<SpriteRenderer>().sprite = Blank.Sprite(holeSize - 2, holeSize - 2, color);
		return chip;
	}
}
