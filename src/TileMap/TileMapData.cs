/*
 * Holds a rectangular grid of default-constructed elements as an array of row objects. The grid
 * creates each row with its parameterless constructor, sizes it with RebuildRow, and reads cells
 * by row y, then column x.
 */
using System;
using UnityEngine;

namespace TileMap
{
    #region GLOBAL GRID

    [Serializable]
    public class GenericRow<TElement>
        where TElement : new()
    {

        [SerializeField]
        private TElement[] mp_paRow;

        public GenericRow(int width = 0)
        {
            mp_paRow = new TElement[width];
            for (int i = 0; i < width; i++)
                mp_paRow[i] = new TElement();
        }

        public int Width { get { return mp_paRow.Length; } }

        /// <summary>
        /// Replaces the whole array and drops earlier elements; a width of 0 leaves an empty row.
        /// </summary>
        public void RebuildRow(int width = 0)
        {
            mp_paRow = new TElement[width];
            for (int i = 0; i < width; i++)
                mp_paRow[i] = new TElement();
        }


        public TElement this[int x]
        {
            get { return mp_paRow[x]; }
        }

    }

    [Serializable]
    public class GenericGrid<TRow, TElement>
        where TRow : GenericRow<TElement>, new()
        where TElement : new()
    {

        [SerializeField]
        private TRow[] mp_paRows;
        [SerializeField]
        private int mp_iRowWidth;

        public GenericGrid(int x = 0, int y = 0)
        {
            mp_paRows = new TRow[y];
            // Stored separately because Height comes from the rows array, and with y of 0 there is
            // no row to take a width from.
            mp_iRowWidth = x;
            for (int i = 0; i < y; i++)
            {
                // The new() constraint allows only a parameterless constructor, so RebuildRow sets
                // the width afterwards.
                mp_paRows[i] = new TRow();
                mp_paRows[i].RebuildRow(x);
            }
        }

        public int Width { get { return mp_iRowWidth; } }
        public int Height { get { return mp_paRows.Length; } }

        public TElement this[int x, int y]
        {
            // Row y is picked first, so grid[2, 5] reads element 2 of row 5.
            get { return mp_paRows[y][x]; }
        }
    }


    #region IMPLEMENTATION FOR GROUP TILES

    [Serializable]
    public class GroupTileRow : GenericRow<GroupTile>
    {
        public GroupTileRow() : base(0) { }
    }

    [Serializable]
    public class GroupTileGrid : GenericGrid<GroupTileRow, GroupTile>
    {
        public GroupTileGrid(int x = 0, int y = 0) : base(x, y) { }
    }

    #endregion

    #endregion
}
