/*
 * Builds a word-search board for a chosen category at ActiveDifficulty, which must be set before
 * StartCategory is called. Words from the category are taken in random order, each laid along a
 * straight line, and the empty cells are filled with random capital letters. Update runs the clock
 * only while the board is active. OnWordSelected reads the letters between two cells and checks
 * them against the placed words. Every state change goes through SetState, which raises
 * OnBoardStateChanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WordSearch
{
    [System.Serializable]
    public class CategoryInfo
    {
        public string name;
        public List<string> words;
    }

    [System.Serializable]
    public class DifficultyInfo
    {
        public int rows;
        public int columns;
        public int maxWords;
        /// <summary>
        /// The clock's starting value: StartCategory copies it into TimeLeft.
        /// </summary>
        public float timeInSeconds;
    }

    /// <summary>
    /// Builds a board from a category's words, runs its clock, and checks the words the player
    /// selects on it.
    /// </summary>
    public class WordSearchController : SingletonComponent<WordSearchController>
    {
        public enum BoardState { Generating, BoardActive, Completed, TimesUp }

        public List<CategoryInfo> CategoryInfos;
        public List<DifficultyInfo> difficultyInfos;
        public DifficultyInfo ActiveDifficulty;

        /// <summary>
        /// May be left null; InvokeEvent skips the call in that case.
        /// </summary>
        public System.Action OnBoardStateChanged;
        public BoardState ActiveBoardState;
        public CategoryInfo ActiveCategory;
        /// <summary>
        /// TimeLeft counts down from timeInSeconds and stops at 0, while timer counts up from 0.
        /// StartCategory resets both.
        /// </summary>
        public float TimeLeft;
        public float timer;

        /// <summary>The board's letters, by row and column.</summary>
        public char[,] Board;
        /// <summary>
        /// Only the words that were actually placed, so it can hold fewer than maxWords when
        /// placements fail.
        /// </summary>
        public List<string> Words = new List<string>();
        public List<string> FoundWords = new List<string>();

        private System.Random random = new System.Random();

        public void InvokeEvent(System.Action boardEvent)
        {
            if (boardEvent != null)
            {
                boardEvent();
            }
        }

        public void StartCategory(CategoryInfo category)
        {
            ActiveCategory = category;
            // Generating is raised before the board is built. The whole build runs inside this
            // call, so BoardActive follows in the same call.
            SetState(BoardState.Generating);

            Board = new char[ActiveDifficulty.rows, ActiveDifficulty.columns];
            Words.Clear();
            FoundWords.Clear();
            // OrderBy on random keys shuffles the words. A word that cannot be placed is dropped
            // and the next one is tried. With Animals and maxWords 3, three of the four words are
            // placed unless tries fail.
            foreach (string word in category.words.OrderBy(word => random.Next()))
            {
                if (Words.Count < ActiveDifficulty.maxWords && Place(word))
                {
                    Words.Add(word);
                }
            }
            for (int row = 0; row < Board.GetLength(0); row++)
            {
                for (int column = 0; column < Board.GetLength(1); column++)
                {
                    // A new char array starts as '\0', so only cells that no word wrote are still
                    // '\0' here.
                    if (Board[row, column] == '\0')
                    {
                        // random.Next(26) gives 0 to 25, so each filled cell gets a letter from A
                        // to Z.
                        Board[row, column] = (char)('A' + random.Next(26));
                    }
                }
            }

            timer = 0;
            TimeLeft = ActiveDifficulty.timeInSeconds;
            SetState(BoardState.BoardActive);
        }

        /// <summary>
        /// Writes the word in a straight line from a random cell, where it fits among the letters
        /// already placed. Returns false when no try fits.
        /// </summary>
        private bool Place(string word)
        {
            // After 100 random tries that fail, the word is given up.
            for (int attempt = 0; attempt < 100; attempt++)
            {
                // Each step is -1, 0 or 1, giving eight directions, including backwards and
                // diagonal ones. The pair 0, 0 is rejected below.
                int rowStep = random.Next(-1, 2);
                int columnStep = random.Next(-1, 2);
                int row = random.Next(Board.GetLength(0));
                int column = random.Next(Board.GetLength(1));
                // The start cell is on the board and steps only move one way, so checking the last
                // cell is enough. For example, row 2 with rowStep -1 and HORSE gives lastRow -2,
                // and that try is skipped.
                int lastRow = row + rowStep * (word.Length - 1);
                int lastColumn = column + columnStep * (word.Length - 1);
                if (rowStep == 0 && columnStep == 0 || lastRow < 0 || lastRow >= Board.GetLength(0) || lastColumn < 0 || lastColumn >= Board.GetLength(1))
                {
                    continue;
                }
                // A word may cross another one only where the cell already holds the same letter.
                if (Enumerable.Range(0, word.Length).All(i => Board[row + rowStep * i, column + columnStep * i] == '\0' || Board[row + rowStep * i, column + columnStep * i] == word[i]))
                {
                    for (int i = 0; i < word.Length; i++)
                    {
                        Board[row + rowStep * i, column + columnStep * i] = word[i];
                    }
                    return true;
                }
            }
            return false;
        }

        void Update()
        {
            if (ActiveBoardState != BoardState.BoardActive)
            {
                return;
            }
            // Both clocks move by the frame's deltaTime. When TimeLeft reaches 0 it is clamped
            // there, and the TimesUp state stops further updates.
            timer += Time.deltaTime;
            TimeLeft -= Time.deltaTime;
            if (TimeLeft <= 0)
            {
                TimeLeft = 0;
                SetState(BoardState.TimesUp);
            }
        }

        /// <summary>
        /// Takes the first and last cell of a drag across the letters, in a straight line. Letters
        /// that spell a board word not yet found mark it found; the last one completes the board.
        /// </summary>
        public void OnWordSelected(int startRow, int startColumn, int endRow, int endColumn)
        {
            int rows = endRow - startRow;
            int columns = endColumn - startColumn;
            // Only rows, columns and exact diagonals pass. A drag from 0,0 to 2,3 is ignored,
            // while a single cell passes because rows is 0.
            if (ActiveBoardState != BoardState.BoardActive || rows != 0 && columns != 0 && System.Math.Abs(rows) != System.Math.Abs(columns))
            {
                return;
            }

            string word = string.Empty;
            // Reads max(|rows|, |columns|) + 1 cells, stepping by the sign of each difference. A
            // drag from 0,0 to 0,2 reads cells 0,0 then 0,1 then 0,2.
            for (int i = 0; i <= System.Math.Max(System.Math.Abs(rows), System.Math.Abs(columns)); i++)
            {
                word += Board[startRow + System.Math.Sign(rows) * i, startColumn + System.Math.Sign(columns) * i];
                // The slide sound is asked for once per cell read, not once per drag.
                My_UI_Mgr.Instance.onSlideWord();
            }
            // Letters are read from the first cell to the last, so dragging a word from its last
            // letter spells it reversed and matches nothing.
            if (!Words.Contains(word) || FoundWords.Contains(word))
            {
                return;
            }

            FoundWords.Add(word);
            My_UI_Mgr.Instance.onWordFound();
            // FoundWords only gains distinct entries of Words, so equal counts mean every placed
            // word has been found.
            if (FoundWords.Count == Words.Count)
            {
                SetState(BoardState.Completed);
            }
        }

        private void SetState(BoardState state)
        {
            ActiveBoardState = state;
            InvokeEvent(OnBoardStateChanged);
        }
    }
}
