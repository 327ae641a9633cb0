/*
 * Builds and plays one hex-grid word-search level. CreateLevel turns a LevelInformation into word
 * labels, a scaled grid of HexController cells linked to their neighbours, and a title, and it
 * restores found words from the per-level bit mask kept by SaveManager. Input arrives through the
 * ClickListener methods once Start registers with InputManager: a press picks a cell, dragging
 * extends a straight run from it, and a primary release checks that run, forwards and backwards,
 * against the words not yet found. Each find sets that word's bit and circles its cells; the last
 * find sets entry 15 of SAVE_MANAGER_LEVEL_BITS, orders every cell by the level's transition, and
 * Update then reveals one cell per frame. CreateLevel overwrites the level fields without removing
 * an earlier level's objects; DestroyLevel is what removes them.
 */
using UnityEngine;
using System;

/// <summary>
/// One of InputManager's listeners. Each Receive method returns false when it has nothing to act on
/// (no level, no active selection or no touched cell) and true once it has handled the event.
/// </summary>
public class HexGridManager : MonoBehaviour, ClickListener {
	/// <summary>
	/// Sprites handed out at build time: m_HexSprite goes to each new cell, and m_HandSprite and
	/// m_GreySprite go to the pinch tutorial overlay.
	/// </summary>
	public Sprite m_HexSprite;
	public Sprite m_HandSprite;
	public Sprite m_GreySprite;
	/// <summary>
	/// Supplies WorldSpaceScreenSize, which every layout fraction in CreateLevel scales against.
	/// </summary>
	public MenuManager m_MenuManager;
	public InputManager m_InputManager;
	public Font m_SemiBoldFont;

	/// <summary>
	/// When set, CreateLevel also builds cells for blank entries and Update fills them with the
	/// level's words by random placement. CreateLevel clears this flag if the layout already holds
	/// letters, and Update clears it once every word is placed.
	/// </summary>
	public bool m_BruteForceMode;
	public int m_BruteForceOverlapChance = 1; // 1 out of 100
	/// <summary>
	/// Upper bound on random start-and-direction tries per frame. A frame that places nothing wipes
	/// the grid and restarts placement from the first word.
	/// </summary>
	public int m_BruteForceChancesPerWord = 1000;
	/// <summary>
	/// Index in m_Words of the next word brute force places; it also picks that word's entry in
	/// SAVE_MANAGER_LEVEL_BITS for its border layer.
	/// </summary>
	private int m_WordBeingPlaced;

	private LevelInformation m_LevelInformation;
	/// <summary>
	/// One controller per open cell, in column-then-row creation order. The array index equals
	/// HexID, and HexWord.StartingHex indexes into it.
	/// </summary>
	private HexController[] m_HexControllers;
	/// <summary>
	/// Word labels parallel to m_LevelInformation.m_Words, so word i uses entry i of
	/// SAVE_MANAGER_LEVEL_BITS both for its saved-found bit and for its border layer.
	/// </summary>
	private HexWord[] m_HexWords;
	/// <summary>
	/// Root of every object CreateLevel makes. Null means no level is loaded, which each input
	/// handler checks first.
	/// </summary>
	private GameObject m_LevelObject;
	private GameObject m_GridObject;
	
	/// <summary>
	/// True from a press on a cell until a release; while it is false, drag and release events are
	/// ignored.
	/// </summary>
	private bool m_SelectionIsActive;
	/// <summary>
	/// The cell the press landed on. Every drag rebuilds the selection as a straight run starting
	/// from it.
	/// </summary>
	private HexController m_MainSelectionHexController;
	/// <summary>
	/// Cells a drag may aim at, fetched once per press from GetConnections; the drag search reads
	/// them starting at index 1.
	/// </summary>
	private HexController[] m_MainSelectionConnections;
	
	/// <summary>
	/// The current run, whose first element is always the pressed cell. Press and drag set it, and
	/// release reads it.
	/// </summary>
	private HexController[] m_CurrentSelection;
	
	private TextMesh m_LevelName;

	/// <summary>
	/// Next index into m_LevelCompleteList for Update's one-cell-per-frame reveal.
	/// </summary>
	private int m_LevelCompleteProgress = 0;
	/// <summary>
	/// True while that reveal runs. It is set on the final find and cleared at the end of the list,
	/// by DestroyLevel and by Unbeat.
	/// </summary>
	private bool m_LevelCompleting = false;
	private HexController[] m_LevelCompleteList;
	/// <summary>
	/// Mirrors the saved completion flag (entry 15). It blocks new presses and stops found words
	/// from being re-circled on load.
	/// </summary>
	private bool m_LevelComplete;
	
	/// <summary>
	/// Order of the completion reveal, copied from the level in CreateLevel and read when the last
	/// word is found.
	/// </summary>
	private LevelCompletionTransition m_Transition;
	
	void Start()
	{
		// Registers this object with the shared InputManager so the ClickListener callbacks below
		// can be delivered.
		InputManager.GetInstance().AddOther(this);
	}

	void Update()
	{
		// Each frame the reveal marks one more cell complete, drops its border layer to 0 and
		// sprays particles in its colour. A bloop plays whenever the count reaches a multiple of
		// 4, and the completion sound plays after the last cell: with 10 cells, bloops follow
		// cells 4 and 8 and the completion sound follows cell 10.
		if(m_LevelCompleting)
		{
			m_LevelCompleteList[m_LevelCompleteProgress].LevelComplete = true;
			m_LevelCompleteList[m_LevelCompleteProgress].BorderLayer = 0;
			ParticleSystemManager.GetInstance().SpawnParticles(m_LevelCompleteList[m_LevelCompleteProgress].transform.position, m_LevelCompleteList[m_LevelCompleteProgress].CellInformation.m_CompleteSelectionColor);
			m_LevelCompleteProgress ++;
			
			if(m_LevelCompleteProgress >= m_LevelCompleteList.Length)
			{
				m_LevelCompleting = false;
				SoundManager.GetInstance().PlaySoundEffect(SoundEffect.LevelComplete);
			}
			
			else if(m_LevelCompleteProgress % 4 == 0)
			{
				SoundManager.GetInstance().PlaySoundEffect(SoundEffect.Bloop);
			}
		}

		// Runs only while a level exists. m_WordBeingPlaced indexes m_Words, so CreateLevel must
		// have reset it for the current level.
		if(m_BruteForceMode)
		{
			if(m_LevelObject != null)
			{
				bool wordPlaced = false;

				// Each frame, brute force tries to place exactly one word, m_BruteForceChancesPerWord
				// times at most: a random start cell and a random one of the six directions.
				for(int bruteForceAttempt = 0; bruteForceAttempt < m_BruteForceChancesPerWord; bruteForceAttempt ++)
				{
					HexController randomStartHex =  m_HexControllers[UnityEngine.Random.Range(0, m_HexControllers.Length)];
					BorderDirections randomDirection = (BorderDirections)UnityEngine.Random.Range(0, 6);
					
					// Counts cells from the start to the grid edge, start included: a start with
					// two further cells in that direction gives 3.
					int lineLength = 1;
					HexController testHex = randomStartHex;
					while(testHex.AdjacentCells[(int)randomDirection] != null)
					{
						testHex = testHex.AdjacentCells[(int)randomDirection];
						lineLength ++;
					}
					
					// Only lines at least as long as the word are tried; the word is laid from the
					// start cell outward along the direction.
					if(lineLength >= m_LevelInformation.m_Words[m_WordBeingPlaced].m_Word.Length)
					{
						HexController[] potentialWordCellList = new HexController[m_LevelInformation.m_Words[m_WordBeingPlaced].m_Word.Length];
						
						testHex = randomStartHex;
						
						for(int potentialWordCell = 0; potentialWordCell < potentialWordCellList.Length; potentialWordCell ++)
						{
							potentialWordCellList[potentialWordCell] = testHex;
							testHex = testHex.AdjacentCells[(int)randomDirection];
						}
						
						bool wordCanBePlacedHere = true;
						bool atLeastOneLetterMatches = false;
						
						// A letter already in a cell must equal the word's uppercased letter
						// there, or this spot is rejected. Any such equal letter counts as an
						// overlap.
						for(int i = 0; i < potentialWordCellList.Length; i ++)
						{
							if(potentialWordCellList[i].CellTextDoNotAccessUnlessAbsolutelyNecessary != string.Empty)
							{
								if(potentialWordCellList[i].CellTextDoNotAccessUnlessAbsolutelyNecessary == m_LevelInformation.m_Words[m_WordBeingPlaced].m_Word[i].ToString().ToUpper())
								{
									atLeastOneLetterMatches = true;
								}
							}
							
							if(potentialWordCellList[i].CellTextDoNotAccessUnlessAbsolutelyNecessary != string.Empty)
							{
								if(potentialWordCellList[i].CellTextDoNotAccessUnlessAbsolutelyNecessary != m_LevelInformation.m_Words[m_WordBeingPlaced].m_Word[i].ToString().ToUpper())
								{
									wordCanBePlacedHere = false;
									break;
								}
							}
						}
						
						if(wordCanBePlacedHere)
						{
							// A fit that shares no letter is cut off in m_BruteForceOverlapChance
							// percent of rolls. The break leaves the attempt loop with wordPlaced
							// still false.
							if(!atLeastOneLetterMatches)
							{
								if(UnityEngine.Random.Range(0, 100) < m_BruteForceOverlapChance)
								{
									break;
								}
							}
							
							// Sets LevelComplete on the word's first cell only; the wipe below
							// clears it again.
							randomStartHex.LevelComplete = true;
							
							for(int i = 0; i < potentialWordCellList.Length; i ++)
							{
								// Writes each letter to the cell's own text property and to its
								// CellInformation.m_CellText, which CircleWord and the release
								// check read.
								potentialWordCellList[i].CellTextDoNotAccessUnlessAbsolutelyNecessary = m_LevelInformation.m_Words[m_WordBeingPlaced].m_Word[i].ToString().ToUpper();
								potentialWordCellList[i].CellInformation.m_CellText = m_LevelInformation.m_Words[m_WordBeingPlaced].m_Word[i].ToString().ToUpper();
								// Adds the word's bit to the layer, the same encoding CircleWord
								// uses, so crossing words each add their own bit to shared cells.
								potentialWordCellList[i].BorderLayer += Constants.SAVE_MANAGER_LEVEL_BITS[m_WordBeingPlaced];
							}

							wordPlaced = true;
							m_WordBeingPlaced ++;

							// After the last word the mode turns itself off and the filled grid
							// stays as it is.
							if(m_WordBeingPlaced >= m_LevelInformation.m_Words.Length)
							{
								m_BruteForceMode = false;
							}

							break;
						}
					}
				}

				// Any frame without a placement clears every cell's text, LevelComplete flag and
				// border layer and restarts from the first word, so a crowded layout retries from
				// scratch on the next frame.
				if(!wordPlaced)
				{
					for(int i = 0; i < m_HexControllers.Length; i ++)
					{
						m_HexControllers[i].LevelComplete = false;
						m_HexControllers[i].CellTextDoNotAccessUnlessAbsolutelyNecessary = string.Empty;
						m_HexControllers[i].CellInformation.m_CellText = string.Empty;
						m_HexControllers[i].BorderLayer = 0;

						m_WordBeingPlaced = 0;
					}
				}
			}
		}
	}
	
	public void CreateLevel(LevelInformation levelInformation, bool gridOnTop)
	{
		// Brute force only runs on a blank layout. Any cell holding something other than "" or "-"
		// switches it off for this level. Placement starts from the level's first word.
		if(m_BruteForceMode)
		{
			m_WordBeingPlaced = 0;
			for(int column = 0; column < levelInformation.m_Columns.Length; column ++)
			{
				for(int cell = 0; cell < levelInformation.m_Columns[column].m_Cells.Length; cell ++)
				{
					if(levelInformation.m_Columns[column].m_Cells[cell].m_CellText != string.Empty && levelInformation.m_Columns[column].m_Cells[cell].m_CellText != "-")
					{
						m_BruteForceMode = false;
						Debug.LogWarning("Make sure you turn bruteforcing off!");
						break;
					}
				}
			}
		}

		// Stored for later frames: release matching, Update's brute force and DestroyLevel's
		// unload all read it.
		m_LevelInformation = levelInformation;
		// Entry 15 of SAVE_MANAGER_LEVEL_BITS is the completed flag in the level's saved progress;
		// entries from 0 up mark individual found words.
		m_LevelComplete = (SaveManager.GetInstance().GetLevelProgress(levelInformation.m_LevelNumber) & Constants.SAVE_MANAGER_LEVEL_BITS[15]) != 0;
		
		// Builds the hierarchy: a level root under this object, with the grid, the word list and
		// the level name as sibling containers, each starting at the root's origin.
		m_LevelObject = new GameObject(Constants.HEX_GRID_MANAGER_LEVEL_OBJECT_NAME);
		m_LevelObject.transform.parent = transform;
		m_LevelObject.transform.localPosition = Vector3.zero;
		
		m_GridObject = new GameObject(Constants.HEX_GRID_MANAGER_GRID_OBJECT_NAME);
		m_GridObject.transform.parent = m_LevelObject.transform;
		m_GridObject.transform.localPosition = Vector3.zero;
		
		GameObject wordsContainer = new GameObject(Constants.HEX_GRID_MANAGER_WORDS_OBJECT_NAME);
		wordsContainer.transform.parent = m_LevelObject.transform;
		wordsContainer.transform.localPosition = Vector3.zero;
		
		GameObject levelNameContainer = new GameObject(Constants.HEX_GRID_MANAGER_NAME_OBJECT_NAME);
		levelNameContainer.transform.parent = m_LevelObject.transform;
		levelNameContainer.transform.localPosition = Vector3.zero;
		
		m_HexWords = new HexWord[levelInformation.m_Words.Length];
		
		// Share of screen height given to the word list. It grows with the word count and shrinks
		// as the world-space screen gets taller: for a height of 10 and 6 words, 0.035 × 6 / 2 =
		// 0.105, or 0.125 with the grid on top.
		float wordTextDensity =  (0.35f / m_MenuManager.WorldSpaceScreenSize.y) * levelInformation.m_Words.Length / 2;

		if(gridOnTop)
		{
			wordTextDensity += 0.02f;
		}

		wordsContainer.transform.localScale = new Vector3(Constants.HEX_GRID_MANAGER_WORDS_SCALE, Constants.HEX_GRID_MANAGER_WORDS_SCALE, Constants.HEX_GRID_MANAGER_WORDS_SCALE);
		// Lerps from the bottom edge (t = 0) to the top edge (t = 1). With the grid on top the
		// list sits low at t = density / 2 + 0.01; otherwise it sits high at t = 0.9 − density /
		// 2, which is 0.8475 for a density of 0.105.
		wordsContainer.transform.localPosition = new Vector3(0, Mathf.Lerp(m_MenuManager.WorldSpaceScreenSize.y / -2, m_MenuManager.WorldSpaceScreenSize.y / 2, gridOnTop ? (wordTextDensity / 2) + 0.01f : 0.9f - wordTextDensity / 2), 0);
		
		// Words sit in two columns, on row i / 2, and this integer-divided offset centres the
		// rows. For example, 5 words give (4 / 2) × H / 2 = H, placing rows 0, 1 and 2 at H, 0 and
		// −H.
		float wordVOffset = ((levelInformation.m_Words.Length - 1) / 2) * Constants.HEX_GRID_MANAGER_WORDS_HEIGHT / 2f;
		
		for(int i = 0; i < levelInformation.m_Words.Length; i ++)
		{
			GameObject newWord = new GameObject(Constants.HEX_GRID_MANAGER_WORD_OBJECT_NAME + i);
			newWord.transform.parent = wordsContainer.transform;
			// Even indices go in the left column and odd ones in the right. The anchors set below
			// make each column's text run from its position toward the centre.
			newWord.transform.localPosition = new Vector3(i % 2 != 0 ? Constants.HEX_GRID_MANAGER_WORDS_HORIZONTAL_OFFSET : -Constants.HEX_GRID_MANAGER_WORDS_HORIZONTAL_OFFSET, wordVOffset - ((i / 2) * Constants.HEX_GRID_MANAGER_WORDS_HEIGHT), 0);
			newWord.transform.localScale = Vector3.one;
			
			m_HexWords[i] = newWord.AddComponent<HexWord>();
			m_HexWords[i].WordTextFont = levelInformation.m_MainFont;
			m_HexWords[i].WordInformation = levelInformation.m_Words[i];
			m_HexWords[i].WordTextAnchor = i % 2 != 0 ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
			
            // A word shows as found if its own bit is saved or the whole level is complete.
            m_HexWords[i].Located = (SaveManager.GetInstance().GetLevelProgress(levelInformation.m_LevelNumber) & Constants.SAVE_MANAGER_LEVEL_BITS[i]) != 0 || m_LevelComplete;
		}
		
		// Counts the cells that will get a controller. This test must stay the exact negation of
		// the skip test in the build loop, or m_HexControllers gets the wrong size. Blank text
		// counts only under brute force, and "-" never counts.
		int maxColumnHeight = 0;
		int totalOpenCells = 0;
		
		for(int column = 0; column < levelInformation.m_Columns.Length; column ++)
		{
			// The tallest column sets the grid's height.
			if(levelInformation.m_Columns[column].m_Cells.Length > maxColumnHeight)
			{
				maxColumnHeight = levelInformation.m_Columns[column].m_Cells.Length;
			}
			
			for(int cell = 0; cell < levelInformation.m_Columns[column].m_Cells.Length; cell ++)
			{
				if(levelInformation.m_Columns[column].m_Cells[cell].m_CellText != string.Empty || m_BruteForceMode)
				{
					if(levelInformation.m_Columns[column].m_Cells[cell].m_CellText != "-")
					{
						totalOpenCells ++;
					}
				}
			}
		}
		
		// The first column counts in full and each further one adds HEX_WIDTH_ADDITION of a hex
		// width, so 5 columns give (1 + 4 × HEX_WIDTH_ADDITION) × HEX_GRAPHIC_WIDTH.
		float gridWidthMax = (1 + (levelInformation.m_Columns.Length - 1) * Constants.HEX_GRID_MANAGER_HEX_WIDTH_ADDITION) * Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_WIDTH; // fat hex size * number of columns
		float gridHeightMax = maxColumnHeight * Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HEIGHT; // skinny hex size * height of tallest column
		
		// The grid may use 95% of screen width, and 95% of the share of height under the 0.9 mark
		// that the word band leaves free.
		float gridWidthLimit = m_MenuManager.WorldSpaceScreenSize.x * .95f;
		float gridHeightLimit = m_MenuManager.WorldSpaceScreenSize.y * (.9f - wordTextDensity) * .95f;
		
		// A uniform scale set by the tighter limit: if the width allows 0.5 and the height 0.4,
		// the grid is drawn at 0.4 and fits both ways.
		float gridScale = Mathf.Min(gridWidthLimit / gridWidthMax, gridHeightLimit / gridHeightMax);
		
		m_GridObject.transform.localScale = new Vector3(gridScale, gridScale, gridScale);
		// Centres the grid in its band: t = (0.9 − d) / 2 when the grid sits below the words, or
		// that plus d when it is on top. With d = 0.125 on top, t = 0.3875 + 0.125 = 0.5125.
		m_GridObject.transform.localPosition = new Vector3(0, Mathf.Lerp(m_MenuManager.WorldSpaceScreenSize.y / -2, m_MenuManager.WorldSpaceScreenSize.y / 2, gridOnTop ? ((.9f - wordTextDensity) / 2 + wordTextDensity) : (.9f - wordTextDensity) / 2), 0);
		
		m_HexControllers = new HexController[totalOpenCells];
		
		// Places the first column so that the columns as a whole are centred on x = 0.
		float hOffset = -(gridWidthMax - Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_WIDTH) / 2;
		float vOffset = 0;
		
		int hexID = 0;
		
		for(int column = 0; column < levelInformation.m_Columns.Length; column ++)
		{
			// Each column is centred vertically on its own, so shorter columns sit midway beside
			// taller ones.
			vOffset = ((levelInformation.m_Columns[column].m_Cells.Length - 1) * Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HEIGHT) / 2;
			
			for(int cell = 0; cell < levelInformation.m_Columns[column].m_Cells.Length; cell ++)
			{
				// Skipped entries get no controller, but later cells keep their place because
				// position uses the row index, not hexID.
				if((levelInformation.m_Columns[column].m_Cells[cell].m_CellText == string.Empty && !m_BruteForceMode) || levelInformation.m_Columns[column].m_Cells[cell].m_CellText == "-")
				{
					continue;
				}
				
				GameObject newHex = new GameObject(Constants.HEX_GRID_MANAGER_HEX_OBJECT_NAME + hexID);
				newHex.transform.parent = m_GridObject.transform;
				
				// Columns step by a fixed 12.285 in x, and rows step down by one hex height.
				newHex.transform.localPosition = new Vector3(hOffset + (12.285f * column), vOffset - (Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HEIGHT * cell), 0);
				newHex.transform.localScale = Vector3.one;
				
				m_HexControllers[hexID] = newHex.AddComponent<HexController>();
				m_HexControllers[hexID].HexSprite = m_HexSprite;
				// Cells of a level saved as complete are created with LevelComplete already set.
				m_HexControllers[hexID].LevelComplete = m_LevelComplete;
				m_HexControllers[hexID].IncompleteBackgroundImage = levelInformation.m_IncompleteTexture;
				m_HexControllers[hexID].CompleteBackgroundImage = levelInformation.m_CompleteTexture;
				m_HexControllers[hexID].HexID = hexID;
				m_HexControllers[hexID].HexTextFont = levelInformation.m_MainFont;
				m_HexControllers[hexID].CellInformation = levelInformation.m_Columns[column].m_Cells[cell];

				// Cells whose text is not HEX_CONTROLLER_UNSELECTABLE_TEXT start at border layer
				// −1; unselectable ones keep whatever layer HexController starts with.
				if(levelInformation.m_Columns[column].m_Cells[cell].m_CellText != Constants.HEX_CONTROLLER_UNSELECTABLE_TEXT)
				{
					m_HexControllers[hexID].BorderLayer = -1;
				}
				
				// A word's StartingHex becomes the hexID of the cell at its m_WordPositionX column
				// and m_WordPositionY row. A position on a skipped entry assigns nothing, and
				// CircleWord returns early when StartingHex is −1.
				for(int word = 0; word < levelInformation.m_Words.Length; word ++)
				{
					if(levelInformation.m_Words[word].m_WordPositionX == column && levelInformation.m_Words[word].m_WordPositionY == cell)
					{
						m_HexWords[word].StartingHex = hexID;
					}
				}
				
				hexID ++;
			}
		}
		
		// Links neighbours by testing every ordered pair, O(n²). Pairs closer than 21.27 in local
		// space are linked, and each cell records the other from its own side. Only pairs where
		// both cells are selectable are linked.
		for(int cellA = 0; cellA < m_HexControllers.Length; cellA ++)
		{
			for(int cellB = 0; cellB < m_HexControllers.Length; cellB ++)
			{
				if(cellA == cellB)
				{
					continue;
				}
				
				if(m_HexControllers[cellA].Selectable == false ||
				   m_HexControllers[cellB].Selectable == false)
				{
					continue;
				}
				
				if(Vector3.Distance(m_HexControllers[cellA].transform.localPosition, m_HexControllers[cellB].transform.localPosition) < 21.27f)
				{
					// A higher y gives a top direction, and equal height falls to the bottom
					// branch. A neighbour within HORIZONTAL_VARIANCE_ALLOWANCE in x counts as
					// straight up or down; one beyond it counts as a diagonal.
					if(m_HexControllers[cellB].transform.localPosition.y > m_HexControllers[cellA].transform.localPosition.y)
					{
						if(m_HexControllers[cellB].transform.localPosition.x > m_HexControllers[cellA].transform.localPosition.x + Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
						{
							m_HexControllers[cellA].AddAdjacentHex(m_HexControllers[cellB], BorderDirections.TopRight);
						}
						
						else if(m_HexControllers[cellB].transform.localPosition.x < m_HexControllers[cellA].transform.localPosition.x - Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
						{
							m_HexControllers[cellA].AddAdjacentHex(m_HexControllers[cellB], BorderDirections.TopLeft);
						}
						
						else
						{
							m_HexControllers[cellA].AddAdjacentHex(m_HexControllers[cellB], BorderDirections.Top);
						}
					}
					
					else
					{
						if(m_HexControllers[cellB].transform.localPosition.x > m_HexControllers[cellA].transform.localPosition.x + Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
						{
							m_HexControllers[cellA].AddAdjacentHex(m_HexControllers[cellB], BorderDirections.BottomRight);
						}
						
						else if(m_HexControllers[cellB].transform.localPosition.x < m_HexControllers[cellA].transform.localPosition.x - Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
						{
							m_HexControllers[cellA].AddAdjacentHex(m_HexControllers[cellB], BorderDirections.BottomLeft);
						}
						
						else
						{
							m_HexControllers[cellA].AddAdjacentHex(m_HexControllers[cellB], BorderDirections.Bottom);
						}
					}
				}
			}
		}

		// Runs after the adjacency pass, so each cell's border update sees its final neighbour
		// links.
		for(int i = 0; i < m_HexControllers.Length; i ++)
		{
			m_HexControllers[i].UpdateBorderState();
		}
		
		// Re-circles each word saved as found; this is skipped for a completed level.
		if(!m_LevelComplete)
		{
			for(int word = 0; word < levelInformation.m_Words.Length; word ++)
			{
				if(m_HexWords[word].Located)
				{
					CircleWord(word);
				}
			}
		}
		
		levelNameContainer.transform.localScale = new Vector3(Constants.HEX_GRID_MANAGER_LEVEL_NAME_SCALE, Constants.HEX_GRID_MANAGER_LEVEL_NAME_SCALE, Constants.HEX_GRID_MANAGER_LEVEL_NAME_SCALE);
		// The title is centred at 95% of screen height.
		levelNameContainer.transform.localPosition = new Vector3(0, Mathf.Lerp(m_MenuManager.WorldSpaceScreenSize.y / -2, m_MenuManager.WorldSpaceScreenSize.y / 2, .95f), 0);
		
		GameObject newLevelName = new GameObject(Constants.HEX_GRID_MANAGER_LEVEL_NAME_TEXT_OBJECT_NAME);
		newLevelName.transform.parent = levelNameContainer.transform;
		newLevelName.transform.localPosition = Vector3.zero;
		newLevelName.transform.localScale = Vector3.one;
		m_LevelName = newLevelName.AddComponent<TextMesh>();
		
		m_LevelName.anchor = TextAnchor.MiddleCenter;
		m_LevelName.alignment = TextAlignment.Center;
		m_LevelName.fontSize = Constants.HEX_GRID_MANAGER_LEVEL_NAME_TEXT_RENDERER_FONT_SIZE;
		m_LevelName.lineSpacing = Constants.HEX_GRID_MANAGER_LEVEL_NAME_TEXT_RENDERER_LINE_SPACING;
		m_LevelName.font = levelInformation.m_TitleFont;
		m_LevelName.GetComponent<UnityEngine.Renderer>().sharedMaterial = levelInformation.m_TitleFont.material;
		m_LevelName.color = m_LevelComplete ? levelInformation.m_CompleteLevelNameColour : levelInformation.m_IncompleteLevelNameColour;
		
		m_LevelName.text = levelInformation.m_LevelName;
		// Level names store line breaks as a literal backslash-n, which is turned into a real
		// newline here.
		m_LevelName.text = m_LevelName.text.Replace("\\n", "\n");
		
		// These two titles are compared in their stored form, hence the literal backslash-n, and
		// are drawn at 0.8 scale.
		if(levelInformation.m_LevelName == "Onomatopoeias" || levelInformation.m_LevelName == "Liquid\\nMeasurements")
		{
			m_LevelName.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		
		// The pinch tutorial overlay appears until SaveManager records the tutorial as done,
		// except when running in the Windows editor. It is parented to the level root, so
		// DestroyLevel removes it too.
		if(SaveManager.GetInstance().TutorialCompleted == false && Application.platform != RuntimePlatform.WindowsEditor)
		{
			GameObject pinchTutorialContainer = new GameObject();
			pinchTutorialContainer.transform.position = this.transform.position;
			pinchTutorialContainer.transform.parent = m_LevelObject.transform;
			pinchTutorialContainer.AddComponent<PinchTutorialManager>();
			
			GameObject greyBackground = new GameObject();
			greyBackground.transform.position = pinchTutorialContainer.transform.position + new Vector3(0, 0, -3);
			greyBackground.transform.parent = pinchTutorialContainer.transform;
			
			SpriteRenderer greyBackgroundSpriteRenderer = greyBackground.AddComponent<SpriteRenderer>();
			greyBackgroundSpriteRenderer.sprite = m_GreySprite;
			// Scales the grey sprite so its bounds match the screen size in world units, covering
			// the view; Abs keeps the scale positive.
			greyBackground.transform.localScale = 
				new Vector3(Mathf.Abs(m_MenuManager.WorldSpaceScreenSize.x / greyBackgroundSpriteRenderer.bounds.size.x), 
				            Mathf.Abs(m_MenuManager.WorldSpaceScreenSize.y / greyBackgroundSpriteRenderer.bounds.size.y), 1);
			
			GameObject handGestureContainer = new GameObject();
			handGestureContainer.transform.parent = pinchTutorialContainer.transform;
			// The backdrop, hand and text sit at z offsets −3, −4 and −5 from the container, with
			// the hand at 0.55 and the text at 0.35 of screen height.
			handGestureContainer.transform.localPosition = 
				new Vector3(0, Mathf.Lerp(m_MenuManager.WorldSpaceScreenSize.y / -2, m_MenuManager.WorldSpaceScreenSize.y / 2, .55f), -4);
			
			SpriteRenderer handGestureSpriteRenderer = handGestureContainer.AddComponent<SpriteRenderer>();
			handGestureSpriteRenderer.sprite = m_HandSprite;
			// The hand is sized to 30% of screen height, with its width scaled by the same factor
			// so its proportions hold.
			handGestureContainer.transform.localScale = 
				new Vector3(Mathf.Abs(m_MenuManager.WorldSpaceScreenSize.y / handGestureSpriteRenderer.bounds.size.y) * .3f, 
				            Mathf.Abs(m_MenuManager.WorldSpaceScreenSize.y / handGestureSpriteRenderer.bounds.size.y) * .3f, 1);
			
			GameObject pinchTutorialText = new GameObject("Name_Text");
			pinchTutorialText.transform.parent = pinchTutorialContainer.transform;
			pinchTutorialText.transform.localPosition = 
				new Vector3(0, Mathf.Lerp(m_MenuManager.WorldSpaceScreenSize.y / -2, m_MenuManager.WorldSpaceScreenSize.y / 2, .35f), -5);
			pinchTutorialText.transform.localScale = 
				new Vector3(0.06f, 0.06f, 0.06f);
			
			TextMesh newPinchTutorialText = pinchTutorialText.AddComponent<TextMesh>();
			newPinchTutorialText.anchor = TextAnchor.MiddleCenter;
			newPinchTutorialText.alignment = TextAlignment.Center;
			newPinchTutorialText.fontSize = 60;
			newPinchTutorialText.font = m_SemiBoldFont;
			newPinchTutorialText.GetComponent<UnityEngine.Renderer>().sharedMaterial = m_SemiBoldFont.material;
			newPinchTutorialText.color = Color.white;
			newPinchTutorialText.text = Constants.MENU_MANAGER_PINCH_TUTORIAL_TEXT;
		}

		m_Transition = levelInformation.m_Transition;
	}
	
	public void DestroyLevel()
	{
		// Detaches this manager from its parent on every call, whether a level is loaded or not.
		transform.parent = null;

		if(m_LevelObject != null)
		{
			// Unity destroys the object at the end of the frame, so nulling the field right away
			// makes the input handlers treat the level as gone at once.
			UnityEngine.Object.Destroy(m_LevelObject);
			m_LevelObject = null;
			
			// Unloads the level asset and drops the reference; anything reading m_LevelInformation
			// needs a new CreateLevel after this.
			Resources.UnloadAsset(m_LevelInformation);
			m_LevelInformation = null;
			// Stops the reveal so Update no longer indexes the old m_LevelCompleteList.
			m_LevelCompleting = false;
		}
	}
	
	public void ResetLevelProgress()
	{
		// Toggles the saved state of the shown level. A completed level has its progress zeroed
		// and the completed count lowered; otherwise every word bit and entry 15 are set and the
		// count is raised. Only the save changes: the on-screen cells, the words and
		// m_LevelComplete keep their current values.
		if(m_LevelObject != null)
		{
			if(m_LevelComplete)
			{
				SaveManager.GetInstance().LevelsCompleted --;
				SaveManager.GetInstance().SetLevelProgress(m_LevelInformation.m_LevelNumber, 0);
				SaveManager.GetInstance().Save();		
			}
			
			else
			{
				for(int i = 0; i < m_HexWords.Length; i ++)
				{
					// ORs one word bit into the stored value per pass; with 3 words, entries 0, 1
					// and 2 are set before entry 15.
					SaveManager.GetInstance().SetLevelProgress(m_LevelInformation.m_LevelNumber, (ushort)(Constants.SAVE_MANAGER_LEVEL_BITS[i] | SaveManager.GetInstance().GetLevelProgress(m_LevelInformation.m_LevelNumber)));
				}
				
				SaveManager.GetInstance().LevelsCompleted ++;
				SaveManager.GetInstance().SetLevelProgress(m_LevelInformation.m_LevelNumber, (ushort)(Constants.SAVE_MANAGER_LEVEL_BITS[15] | SaveManager.GetInstance().GetLevelProgress(m_LevelInformation.m_LevelNumber)));
				SaveManager.GetInstance().Save();
			}
		}
	}
	
	public void StartHintBlink()
	{
		// Works in two passes: count the unfound words to size the array, then fill it. When every
		// word is found there is nothing to hint, and the method returns.
		int hintCount = 0;
		
		for(int i = 0; i < m_HexWords.Length; i ++)
		{
			if(!m_HexWords[i].Located)
			{
				hintCount ++;
			}
		}
		
		if(hintCount == 0)
		{
			return;
		}
		
		HexWord[] hintableWords = new HexWord[hintCount];
		int hintModifier = 0;
		
		for(int i = 0; i < m_HexWords.Length; i ++)
		{
			if(!m_HexWords[i].Located)
			{
				hintableWords[hintModifier] = m_HexWords[i];				
				hintModifier ++;
			}
		}
		
		// Picks one unfound word at random and blinks its starting cell, using StartingHex
		// directly as an index into m_HexControllers.
		m_HexControllers[hintableWords[UnityEngine.Random.Range(0, hintableWords.Length)].StartingHex].StartHintBlink();
	}

	private void CircleWord(int WordNumber)
	{
		// −1 marks a word that has no starting cell, so there is nothing to circle.
		if(m_HexWords[WordNumber].StartingHex == -1)
		{
			return;
		}

		// Spaces are stripped and letters uppercased, so "ice cap" is matched as ICECAP. Each
		// cell's text must be exactly that single uppercase letter.
		string wordToCheck = string.Empty;

		for(int i = 0; i < m_HexWords[WordNumber].WordInformation.m_Word.Length; i ++)
		{
			if(m_HexWords[WordNumber].WordInformation.m_Word[i] != ' ')
			{
				wordToCheck += m_HexWords[WordNumber].WordInformation.m_Word[i];
			}
		}

		wordToCheck = wordToCheck.ToUpper();

		// Tries each of the six directions from the starting cell; the first direction where every
		// letter matches in a straight line wins.
		for(int i = 0; i < 6; i ++)
		{
			bool foundWord = true;

			HexController checkedHex = m_HexControllers[m_HexWords[WordNumber].StartingHex];

			for(int j = 0; j < wordToCheck.Length; j ++)
			{
				// A mismatch fails this direction, and so does running off the grid before the
				// last letter; the last letter may sit at the edge.
				if(checkedHex.CellInformation.m_CellText != wordToCheck[j].ToString() || (checkedHex.AdjacentCells[i] == null && j != wordToCheck.Length - 1))
				{
					foundWord = false;
					break;
				}

				checkedHex = checkedHex.AdjacentCells[i];
			}

			if(foundWord)
			{
				checkedHex = m_HexControllers[m_HexWords[WordNumber].StartingHex];

				for(int j = 0; j < wordToCheck.Length; j ++)
				{
					// Adds this word's bit to each cell on the run, so a cell shared by two words
					// carries both bits. For ICE found in direction 2, the start cell and its next
					// two neighbours in that direction each gain the word's bit.
					checkedHex.BorderLayer += Constants.SAVE_MANAGER_LEVEL_BITS[WordNumber];
					checkedHex = checkedHex.AdjacentCells[i];
				}

				break;
			}
		}
	}
	
	private void UpdateCurrentSelectionBorders(bool Selected)
	{
		for(int i = 0; i < m_CurrentSelection.Length; i ++)
		{
			// Sets the selected highlight flag on every cell in the current run; callers clear the
			// old run with false before replacing it.
			m_CurrentSelection[i].CellSelected = Selected;
		}
	}
	
	private void UpdateCurrentSelectionBorderState(int Layer)
	{
		for(int i = 0; i < m_CurrentSelection.Length; i ++)
		{
			// Adds Layer to each selected cell's border layer.
			m_CurrentSelection[i].BorderLayer += Layer;
		}
	}
	
	public virtual bool ReceiveMouseDownPrimary(Vector2 Location)
	{
		// Presses are ignored when no level is loaded or once the level is complete, so a finished
		// grid cannot be reselected.
		if(m_LevelObject == null || m_LevelComplete)
		{
			return false;
		}
		
		for(int i = 0; i < m_HexControllers.Length; i ++)
		{
			// The first cell that reports the touch starts the selection, and its connections are
			// cached for the drag.
			if(m_HexControllers[i].GetIsBeingTouched(Location))
			{
				m_SelectionIsActive = true;
				
				m_MainSelectionHexController = m_HexControllers[i];
				m_MainSelectionConnections = m_HexControllers[i].GetConnections();
				
				m_CurrentSelection = new HexController[]{m_HexControllers[i]};
				
				UpdateCurrentSelectionBorders(true);
				return true;
			}
		}
		
		return false;
	}
	
	public virtual bool ReceiveMouseUpPrimary(Vector2 Location)
	{
		if(m_LevelObject == null)
		{
			return false;
		}
		
		if(!m_SelectionIsActive)
		{
			return false;
		}
		
		string word = string.Empty;
		
		// Leaves room for one extra cell before and after the run. Both ends stay null unless the
		// run has at least two cells, and each end stays null where no neighbour exists beyond the
		// run.
		HexController[] paddedSelectionList = new HexController[m_CurrentSelection.Length + 2];
		
		for(int i = 0; i < m_CurrentSelection.Length; i ++)
		{
			paddedSelectionList[i + 1] = m_CurrentSelection[i];
		}
		
		if(m_CurrentSelection.Length > 1)
		{
			BorderDirections directionToUse = BorderDirections.Count;
			
			// Finds the drag direction as the link from the first cell to the second; Count means
			// there is no such link.
			for(int i = 0; i < m_CurrentSelection[0].AdjacentCells.Length; i ++)
			{
				if(m_CurrentSelection[0].AdjacentCells[i] == m_CurrentSelection[1])
				{
					directionToUse = (BorderDirections)i;
					break;
				}
			}
			
			if(directionToUse != BorderDirections.Count)
			{
				// Pads the far end with the next cell along the same direction.
				paddedSelectionList[paddedSelectionList.Length - 1] = m_CurrentSelection[m_CurrentSelection.Length - 1].AdjacentCells[(int)directionToUse];
				
				// Switches to the opposite direction to find the cell just before the start.
				switch(directionToUse)
				{
				case BorderDirections.Bottom:
					directionToUse = BorderDirections.Top;
					break;
				case BorderDirections.BottomLeft:
					directionToUse = BorderDirections.TopRight;
					break;
				case BorderDirections.BottomRight:
					directionToUse = BorderDirections.TopLeft;
					break;
				case BorderDirections.Top:
					directionToUse = BorderDirections.Bottom;
					break;
				case BorderDirections.TopLeft:
					directionToUse = BorderDirections.BottomRight;
					break;
				case BorderDirections.TopRight:
					directionToUse = BorderDirections.BottomLeft;
					break;
				}
				
				paddedSelectionList[0] = m_CurrentSelection[0].AdjacentCells[(int)directionToUse];
			}
		}
		
		// Slack on length is 4 minus one per empty pad. The run may exceed the word by at most two
		// cells either way: both pads set gives run + 2 letters against a slack of 4, and neither
		// gives the run's own letters against a slack of 2. Because the pads are read too, a run
		// of two or more cells that stops one short at either end still matches.
		int extraWordLength = 4;
		
		for(int i = 0; i < paddedSelectionList.Length; i ++)
		{
			if(paddedSelectionList[i] != null)
			{
				word += paddedSelectionList[i].CellInformation.m_CellText;
			}
			
			else
			{
				extraWordLength --;
			}
		}
		
		string backwardsWord = string.Empty;
		
		// The reversed copy lets a drag against the word's direction still match.
		for(int i = word.Length - 1; i >= 0; i --)
		{
			backwardsWord += word[i];
		}
		
		SaveManager saveManager = SaveManager.GetInstance();
		
		bool wordFound = false;
		
		// Checks unfound words in order and takes the first whose text, ignoring case, appears in
		// the letters either way round; only one word is credited per release.
		for(int i = 0; i < m_HexWords.Length; i ++)
		{
			if(m_HexWords[i].Located)
			{
				continue;
			}
			
			// Rejects runs too long for this word: CAT with both pads present allows up to 7
			// letters, since 7 − 3 = 4.
			if(word.Length - m_HexWords[i].WordText.Length > extraWordLength)
			{
				continue;
			}
			
			if(word.ToLower().Contains(m_HexWords[i].WordText.ToLower()) || backwardsWord.ToLower().Contains(m_HexWords[i].WordText.ToLower()))
			{
				m_HexWords[i].Located = true;
				
				// Records the word's bit in SaveManager right away; the Save call follows after
				// the completion check.
				saveManager.SetLevelProgress(m_LevelInformation.m_LevelNumber, (ushort)(saveManager.GetLevelProgress(m_LevelInformation.m_LevelNumber) | Constants.SAVE_MANAGER_LEVEL_BITS[i]));
			
				// Clears the highlight before CircleWord adds the word's border bits.
				UpdateCurrentSelectionBorders(false);
				
				CircleWord(i);
				
				wordFound = true;
				break;
			}
		}
		
		if(wordFound)
		{
			SoundManager.GetInstance().PlaySoundEffect(SoundEffect.Bloop);
			
			for(int i = 0; i < m_CurrentSelection.Length; i ++)
			{
				ParticleSystemManager.GetInstance().SpawnParticles(m_CurrentSelection[i].transform.position, m_CurrentSelection[i].CellInformation.m_CompleteSelectionColor);
			}
			
			// The level is complete when no word is left unfound.
			bool levelComplete = true;
			
			for(int i = 0; i < m_HexWords.Length; i ++)
			{
				if(!m_HexWords[i].Located)
				{
					levelComplete = false;
					break;
				}
			}
			
			if(levelComplete)
			{
				// Marks completion in the save, counts it, recolours the title and sets
				// m_LevelComplete, which blocks new presses from here on.
				saveManager.SetLevelProgress(m_LevelInformation.m_LevelNumber, (ushort)(saveManager.GetLevelProgress(m_LevelInformation.m_LevelNumber) | Constants.SAVE_MANAGER_LEVEL_BITS[15]));
				saveManager.LevelsCompleted ++;
				
				m_LevelName.color = m_LevelInformation.m_CompleteLevelNameColour;
				
				m_LevelComplete = true;
				
				// Starts Update's reveal from the first entry of a list sized to hold every cell.
				m_LevelCompleting = true;
				m_LevelCompleteProgress = 0;
				m_LevelCompleteList = new HexController[m_HexControllers.Length];

				// Random lists every cell in shuffled order.
				if(m_Transition == LevelCompletionTransition.Random)
				{
					for(int i = 0; i < m_HexControllers.Length; i ++)
					{
						m_LevelCompleteList[i] = m_HexControllers[i];
					}

					m_LevelCompleteList = RandomizeListOfHexControllers(m_LevelCompleteList);
				}

				else if(m_Transition == LevelCompletionTransition.WipeRight)
				{
					// WipeRight: each pass finds the smallest world x strictly greater than the
					// previous one, collects every cell at exactly that x, shuffles the group and
					// appends it. Columns at x −2, 0 and 2 give the −2 cells first, then 0, then
					// 2. The ±1000 starting values mean only cells with x inside that range are
					// ever chosen.
					float lastHOffset = -1000;
					float currentHOffset = 1000;
					
					for(int j = 0; j < m_HexControllers.Length; )
					{
						for(int i = 0; i < m_HexControllers.Length; i ++)
						{
							if(m_HexControllers[i].transform.position.x < currentHOffset && m_HexControllers[i].transform.position.x > lastHOffset)
							{
								currentHOffset = m_HexControllers[i].transform.position.x;
							}
						}
						
						int amountToSkip = 0;
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.x == currentHOffset)
							{
								amountToSkip ++;
							}
						}
						
						// If nothing lies beyond the last value, the value stays at its starting
						// bound, no cell matches and the loop ends.
						if(amountToSkip == 0)
						{
							break;
						}
						
						int hexListModifier = 0;
						
						// Grouping uses exact float equality, so cells share a group only when
						// their coordinates are identical.
						HexController[] allHexListWithThisHOffset = new HexController[amountToSkip];
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.x == currentHOffset)
							{
								allHexListWithThisHOffset[hexListModifier] = m_HexControllers[k];
								
								hexListModifier ++;
								
								if(hexListModifier == amountToSkip)
								{
									break;
								}
							}
						}
						
						allHexListWithThisHOffset = RandomizeListOfHexControllers(allHexListWithThisHOffset);
						
						for(int k = 0; k < allHexListWithThisHOffset.Length; k ++)
						{
							m_LevelCompleteList[j] = allHexListWithThisHOffset[k];
							j ++;
						}
						
						lastHOffset = currentHOffset;
						currentHOffset = 1000;
					}
				}
				
				else if(m_Transition == LevelCompletionTransition.WipeLeft)
				{
					// WipeLeft mirrors WipeRight, taking the largest x below the previous one each
					// pass, so the rightmost group goes first.
					float lastHOffset = 1000;
					float currentHOffset = -1000;
					
					for(int j = 0; j < m_HexControllers.Length; )
					{
						for(int i = 0; i < m_HexControllers.Length; i ++)
						{
							if(m_HexControllers[i].transform.position.x > currentHOffset && m_HexControllers[i].transform.position.x < lastHOffset)
							{
								currentHOffset = m_HexControllers[i].transform.position.x;
							}
						}
						
						int amountToSkip = 0;
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.x == currentHOffset)
							{
								amountToSkip ++;
							}
						}
						
						if(amountToSkip == 0)
						{
							break;
						}
						
						int hexListModifier = 0;
						
						HexController[] allHexListWithThisHOffset = new HexController[amountToSkip];
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.x == currentHOffset)
							{
								allHexListWithThisHOffset[hexListModifier] = m_HexControllers[k];
								
								hexListModifier ++;
								
								if(hexListModifier == amountToSkip)
								{
									break;
								}
							}
						}
						
						allHexListWithThisHOffset = RandomizeListOfHexControllers(allHexListWithThisHOffset);
						
						for(int k = 0; k < allHexListWithThisHOffset.Length; k ++)
						{
							m_LevelCompleteList[j] = allHexListWithThisHOffset[k];
							j ++;
						}
						
						lastHOffset = currentHOffset;
						currentHOffset = -1000;
					}
				}
				
				else if(m_Transition == LevelCompletionTransition.WipeUp)
				{
					// WipeUp uses the same scheme on world y, lowest row first.
					float lastVOffset = -1000;
					float currentVOffset = 1000;
					
					for(int j = 0; j < m_HexControllers.Length; )
					{
						for(int i = 0; i < m_HexControllers.Length; i ++)
						{
							if(m_HexControllers[i].transform.position.y < currentVOffset && m_HexControllers[i].transform.position.y > lastVOffset)
							{
								currentVOffset = m_HexControllers[i].transform.position.y;
							}
						}
						
						int amountToSkip = 0;
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.y == currentVOffset)
							{
								amountToSkip ++;
							}
						}
						
						if(amountToSkip == 0)
						{
							break;
						}
						
						int hexListModifier = 0;
						
						HexController[] allHexListWithThisVOffset = new HexController[amountToSkip];
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.y == currentVOffset)
							{
								allHexListWithThisVOffset[hexListModifier] = m_HexControllers[k];
								
								hexListModifier ++;
								
								if(hexListModifier == amountToSkip)
								{
									break;
								}
							}
						}
						
						allHexListWithThisVOffset = RandomizeListOfHexControllers(allHexListWithThisVOffset);
						
						for(int k = 0; k < allHexListWithThisVOffset.Length; k ++)
						{
							m_LevelCompleteList[j] = allHexListWithThisVOffset[k];
							j ++;
						}
						
						lastVOffset = currentVOffset;
						currentVOffset = 1000;
					}
				}
				
				else if(m_Transition == LevelCompletionTransition.WipeDown)
				{
					// WipeDown uses the same scheme on world y, highest row first.
					float lastVOffset = 1000;
					float currentVOffset = -1000;
					
					for(int j = 0; j < m_HexControllers.Length; )
					{
						for(int i = 0; i < m_HexControllers.Length; i ++)
						{
							if(m_HexControllers[i].transform.position.y > currentVOffset && m_HexControllers[i].transform.position.y < lastVOffset)
							{
								currentVOffset = m_HexControllers[i].transform.position.y;
							}
						}
						
						int amountToSkip = 0;
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.y == currentVOffset)
							{
								amountToSkip ++;
							}
						}
						
						if(amountToSkip == 0)
						{
							break;
						}
						
						int hexListModifier = 0;
						
						HexController[] allHexListWithThisVOffset = new HexController[amountToSkip];
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(m_HexControllers[k].transform.position.y == currentVOffset)
							{
								allHexListWithThisVOffset[hexListModifier] = m_HexControllers[k];
								
								hexListModifier ++;
								
								if(hexListModifier == amountToSkip)
								{
									break;
								}
							}
						}
						
						allHexListWithThisVOffset = RandomizeListOfHexControllers(allHexListWithThisVOffset);
						
						for(int k = 0; k < allHexListWithThisVOffset.Length; k ++)
						{
							m_LevelCompleteList[j] = allHexListWithThisVOffset[k];
							j ++;
						}
						
						lastVOffset = currentVOffset;
						currentVOffset = -1000;
					}
				}

				else if(m_Transition == LevelCompletionTransition.WipeInward)
				{
					// WipeInward uses the same scheme on distance from the grid object's position,
					// farthest cells first.
					float lastDistance = 1000;
					float currentDistance = -1000;

					for(int j = 0; j < m_HexControllers.Length; )
					{
						for(int i = 0; i < m_HexControllers.Length; i ++)
						{
							if(Vector3.Distance(m_HexControllers[i].transform.position, m_GridObject.transform.position) > currentDistance && Vector3.Distance(m_HexControllers[i].transform.position, m_GridObject.transform.position) < lastDistance)
							{
								currentDistance = Vector3.Distance(m_HexControllers[i].transform.position, m_GridObject.transform.position);
							}
						}

						int amountToSkip = 0;

						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(Vector3.Distance(m_HexControllers[k].transform.position, m_GridObject.transform.position) == currentDistance)
							{
								amountToSkip ++;
							}
						}

						if(amountToSkip == 0)
						{
							break;
						}

						int hexListModifier = 0;

						HexController[] allHexListWithThisDistance = new HexController[amountToSkip];

						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(Vector3.Distance(m_HexControllers[k].transform.position, m_GridObject.transform.position) == currentDistance)
							{
								allHexListWithThisDistance[hexListModifier] = m_HexControllers[k];

								hexListModifier ++;

								if(hexListModifier == amountToSkip)
								{
									break;
								}
							}
						}

						allHexListWithThisDistance = RandomizeListOfHexControllers(allHexListWithThisDistance);

						for(int k = 0; k < allHexListWithThisDistance.Length; k ++)
						{
							m_LevelCompleteList[j] = allHexListWithThisDistance[k];
							j ++;
						}

						lastDistance = currentDistance;
						currentDistance = -1000;
					}
				}

				else if(m_Transition == LevelCompletionTransition.WipeOutward)
				{
					// WipeOutward uses the same scheme on distance from the grid object's
					// position, nearest cells first.
					float lastDistance = -1000;
					float currentDistance = 1000;
					
					for(int j = 0; j < m_HexControllers.Length; )
					{
						for(int i = 0; i < m_HexControllers.Length; i ++)
						{
							if(Vector3.Distance(m_HexControllers[i].transform.position, m_GridObject.transform.position) < currentDistance && Vector3.Distance(m_HexControllers[i].transform.position, m_GridObject.transform.position) > lastDistance)
							{
								currentDistance = Vector3.Distance(m_HexControllers[i].transform.position, m_GridObject.transform.position);
							}
						}
						
						int amountToSkip = 0;
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(Vector3.Distance(m_HexControllers[k].transform.position, m_GridObject.transform.position) == currentDistance)
							{
								amountToSkip ++;
							}
						}
						
						if(amountToSkip == 0)
						{
							break;
						}
						
						int hexListModifier = 0;
						
						HexController[] allHexListWithThisDistance = new HexController[amountToSkip];
						
						for(int k = 0; k < m_HexControllers.Length; k ++)
						{
							if(Vector3.Distance(m_HexControllers[k].transform.position, m_GridObject.transform.position) == currentDistance)
							{
								allHexListWithThisDistance[hexListModifier] = m_HexControllers[k];
								
								hexListModifier ++;
								
								if(hexListModifier == amountToSkip)
								{
									break;
								}
							}
						}
						
						allHexListWithThisDistance = RandomizeListOfHexControllers(allHexListWithThisDistance);
						
						for(int k = 0; k < allHexListWithThisDistance.Length; k ++)
						{
							m_LevelCompleteList[j] = allHexListWithThisDistance[k];
							j ++;
						}
						
						lastDistance = currentDistance;
						currentDistance = 1000;
					}
				}
			}
			
			// One save covers the word bit and, on the last find, the completion bit and the
			// count.
			saveManager.Save();
		}
		
		else
		{
			// When nothing matches, the run's highlight is cleared and nothing is saved.
			UpdateCurrentSelectionBorders(false);
		}
		
		// The selection ends on every release that gets this far, found or not.
		m_SelectionIsActive = false;
		return true;
	}
	
	/// <summary>
	/// Shuffles in place with 2 × length random swaps, skipping draws where both indices coincide,
	/// and returns the same array; a single-cell array comes back unchanged.
	/// </summary>
	private HexController[] RandomizeListOfHexControllers(HexController[] aHexList)
	{
		int indexOne = 0;
		int indexTwo = 0;
		HexController swapper;
	
		for (int index = 0; index < aHexList.Length*2; index ++)
		{
			indexOne = UnityEngine.Random.Range(0, aHexList.Length);
			indexTwo = UnityEngine.Random.Range(0, aHexList.Length);
				
			if (indexOne == indexTwo) 
			{
				continue;
			}
				
			swapper = aHexList [indexOne];
			aHexList [indexOne] = aHexList [indexTwo];
			aHexList [indexTwo] = swapper;
		}
			
		return aHexList;
	}

	public virtual bool ReceiveMouseDown(Vector2 Location)
	{
		// Non-primary presses do not start a selection.
		return false;
	}
	
	/// <summary>
	/// A non-primary release ends the selection and clears its highlight without checking for a
	/// word.
	/// </summary>
	public virtual bool ReceiveMouseUp(Vector2 Location)
	{
		if(m_LevelObject == null)
		{
			return false;
		}
		
		if(!m_SelectionIsActive)
		{
			return false;
		}

		m_SelectionIsActive = false;
		
		UpdateCurrentSelectionBorders(false);
		
		return true;
	}
	
	public virtual bool ReceiveMouseMoveWhileDown(Vector2 Location)
	{
		if(m_LevelObject == null)
		{
			return false;
		}
		
		if(!m_SelectionIsActive)
		{
			return false;
		}

		// Converts the pointer through BlurManager's current camera into world space, so it can be
		// compared with cell world positions.
		Vector3 worldSpacePointer = BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y));
		
		Vector2 touchPosition = new Vector2(worldSpacePointer.x, worldSpacePointer.y);
		// The nearest of the pressed cell and its cached connections wins; on a tie the earlier
		// candidate stays, because the comparison is strict.
		HexController closestLegalHexController = m_MainSelectionHexController;
		float nearestDistance = Vector2.Distance(touchPosition, new Vector2(m_MainSelectionHexController.transform.position.x, m_MainSelectionHexController.transform.position.y));
		float distance = 0;
		
		for(int i = 1; i < m_MainSelectionConnections.Length; i ++)
		{
			distance = Vector2.Distance(touchPosition, new Vector2(m_MainSelectionConnections[i].transform.position.x, m_MainSelectionConnections[i].transform.position.y));
			
			if(distance < nearestDistance)
			{
				closestLegalHexController = m_MainSelectionConnections[i];
				nearestDistance = distance;
			}
		}
		
		// Clears the old run's highlight only when the target end changes; the new run is
		// highlighted below.
		if(closestLegalHexController != m_CurrentSelection[m_CurrentSelection.Length - 1])
		{
			UpdateCurrentSelectionBorders(false);
		}

		// Finds the direction from the pressed cell to the target, using the same height and
		// horizontal-allowance rule as the adjacency pass.
		BorderDirections directionToUse = BorderDirections.Bottom;

		if(closestLegalHexController.transform.localPosition.y > m_MainSelectionHexController.transform.localPosition.y)
		{
			if(closestLegalHexController.transform.localPosition.x > m_MainSelectionHexController.transform.localPosition.x + Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
			{
				directionToUse = BorderDirections.TopRight;
			}
			
			else if(closestLegalHexController.transform.localPosition.x < m_MainSelectionHexController.transform.localPosition.x - Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
			{
				directionToUse = BorderDirections.TopLeft;
			}
			
			else
			{
				directionToUse = BorderDirections.Top;
			}
		}
		
		else
		{
			if(closestLegalHexController.transform.localPosition.x > m_MainSelectionHexController.transform.localPosition.x + Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
			{
				directionToUse = BorderDirections.BottomRight;
			}
			
			else if(closestLegalHexController.transform.localPosition.x < m_MainSelectionHexController.transform.localPosition.x - Constants.HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE)
			{
				directionToUse = BorderDirections.BottomLeft;
			}
			
			else
			{
				directionToUse = BorderDirections.Bottom;
			}
		}
		
		// Makes two walks along that direction: the first counts cells to size the array and the
		// second fills it. Each walk stops at the target or at the grid edge, so a target off that
		// line gives a run to the edge, and a target equal to the pressed cell gives a run of one.
		int newSelectionSize = 1;
		HexController countCounter = m_MainSelectionHexController;
		
		while(countCounter != closestLegalHexController && countCounter.AdjacentCells[(int)directionToUse] != null)
		{
			countCounter = countCounter.AdjacentCells[(int)directionToUse];
			newSelectionSize ++;
		}
		
		int currentSelectionIndex = 1;
		HexController[] newSelectionList = new HexController[newSelectionSize];
		newSelectionList[0] = m_MainSelectionHexController;
		
		countCounter = m_MainSelectionHexController;
		
		while(countCounter != closestLegalHexController && countCounter.AdjacentCells[(int)directionToUse] != null)
		{
			countCounter = countCounter.AdjacentCells[(int)directionToUse];
			newSelectionList[currentSelectionIndex] = countCounter;
			currentSelectionIndex ++;
		}

		m_CurrentSelection = newSelectionList;
		
		UpdateCurrentSelectionBorders(true);
		
		return true;
	}

	public void Unbeat()
	{
		// Acts only on a loaded level that is complete. Progress goes to 0, the count drops and
		// the save is written; then the cells, words and reveal state go back to unfound.
		if (m_LevelInformation != null) 
		{
			if (m_LevelComplete)
			{
				SaveManager.GetInstance().SetLevelProgress (m_LevelInformation.m_LevelNumber, 0);
				SaveManager.GetInstance().LevelsCompleted --;
				SaveManager.GetInstance().Save();
				
				for (int i = 0; i < m_HexControllers.Length; i ++)
				{
					m_HexControllers [i].LevelComplete = false;
					// The reveal moves cells to layer 0; one cut short leaves the rest circled.
					m_HexControllers [i].BorderLayer = 0;
				}
				
				for (int i = 0; i < m_HexWords.Length; i ++)
				{
					m_HexWords [i].Located = false;
				}

				m_LevelComplete = false;

				m_LevelCompleting = false;
				m_LevelCompleteProgress = 0;
			}
		}
	}

	/// <summary>
	/// Read-only view of m_LevelComplete.
	/// </summary>
	public bool LevelComplete {
		get {
			return m_LevelComplete;
		}
	}
}
