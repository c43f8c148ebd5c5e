/*
 * Checks the tile map's grid using inactive maps and tiles, with the private grid set by Host.Set
 * and tiles placed straight into cell lists. Grid coordinates are centred: a cell's index is its
 * coordinate plus half the grid size, rounded down, and world positions are offset from the map's
 * position by half a tile. The tests cover coordinate conversion, bounds, walkability, filtering a
 * cell's tiles by type, the neighbours checkpoints subscribe to, and the cells FFTileMap lets the
 * guardian enter.
 */
using System;
using System.IO;
using FearfulSymmetry;
using TileMap;
using UnityEngine;
using Xunit;

public class GridTests
{
    /// <summary>
    /// The map object stays inactive, so its components are not awoken before the grid is in place.
    /// </summary>
    private static TMap NewMap<TMap>(int width, int height) where TMap : TileMap.TileMap, new()
    {
        GameObject go = new GameObject("GridTests map");
        go.SetActive(false);
        TMap map = go.AddComponent<TMap>();
        Host.Set(map, "tileGrid", new GroupTileGrid(width, height));
        return map;
    }

    /// <summary>
    /// A tile as a scene file holds it: in its cell's list with its coordinates, never awoken.
    /// </summary>
    private static TTile Place<TTile>(TileMap.TileMap map, int x, int y, bool bWalkable = true) where TTile : Tile, new()
    {
        GameObject go = new GameObject("GridTests tile");
        go.SetActive(false);
        TTile tile = go.AddComponent<TTile>();
        tile.Coord = new Str2DCoordIndexed(x, y);
        tile.IsWalkable = bWalkable;
        // Adding to the cell list directly leaves the tile's transform untouched, unlike
        // AddReferencedTileToGrid.
        map.GetGroupTilesAt(x, y).list.Add(tile);
        return tile;
    }

    [Fact]
    public void CoordinatesAreCentredOnTheMap()
    {
        TileMap.TileMap map = NewMap<TileMap.TileMap>(4, 4);
        map.transform.position = new Vector3(10, 20, 0);
        map.m_fHalfSizeOfOneTileUnit = 1;
        GameObject go = new GameObject("GridTests tile");
        go.SetActive(false);
        Tile tile = go.AddComponent<Tile>();

        // With half size 1 a tile is 2 units wide, so (-2, 1) maps to (10 + 2·-2 + 1, 20 + 2·1 +
        // 1) = (7, 23). With width and height 4, its cell index is (-2 + 2, 1 + 2) = (0, 3).
        map.AddReferencedTileToGrid(tile, -2, 1);

        Assert.Equal(new Vector2(11, 21), map.GridCoordsToWorldPosition(0, 0));
        Assert.Equal(new Vector2(7, 23), map.GridCoordsToWorldPosition(-2, 1));
        Assert.Equal(new Vector3(7, 23, 0), tile.transform.position);
        Assert.Equal(new Str2DCoordIndexed(-2, 1), tile.Coord);
        Assert.Same(tile, map.tileGrid[0, 3].list[0]);
        // Index (3, 0) is coordinate (1, -2), the same rule read backwards.
        Assert.Same(map.tileGrid[3, 0], map.GetGroupTilesAt(1, -2));
    }

    [Fact]
    public void BoundsOfOddSizesReachTheLastColumnAndRow()
    {
        // With width 5 and height 3 the half sizes round down to 2 and 1, so x runs from -2 to 2
        // and y from -1 to 1.
        TileMap.TileMap map = NewMap<TileMap.TileMap>(5, 3);
        GameObject go = new GameObject("GridTests tile");
        go.SetActive(false);
        Tile tile = go.AddComponent<Tile>();

        Assert.True(map.AreCoordsInsideGrid(-2, -1));
        Assert.True(map.AreCoordsInsideGrid(2, 1));
        Assert.False(map.AreCoordsInsideGrid(3, 0));
        Assert.False(map.AreCoordsInsideGrid(-3, 0));
        Assert.False(map.AreCoordsInsideGrid(0, 2));
        Assert.False(map.AreCoordsInsideGrid(0, -2));

        map.AddReferencedTileToGrid(tile, 2, 0);
        TextWriter previous = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The out-of-bound add only logs an error; the tile stays in cell [4, 1], where coordinate
        // (2, 0) put it.
        try { map.AddReferencedTileToGrid(tile, 3, 0); }
        finally { Console.SetOut(previous); }
        Assert.Contains("Error: TILE MAP: Could not add Tile to out-of-bound position 3 0", log.ToString());
        Assert.Same(tile, map.tileGrid[4, 1].list[0]);
    }

    [Fact]
    public void CanMoveToNeedsATileAndEveryTileThereWalkable()
    {
        TileMap.TileMap map = NewMap<TileMap.TileMap>(4, 4);
        Place<Tile>(map, 0, 0);
        Place<TileStepEvents>(map, 1, 0);
        Place<Tile>(map, -1, 0);
        Place<TileStepEvents>(map, -1, 0, bWalkable: false);

        // A cell qualifies only if it holds at least one tile and every tile there is walkable.
        // (0, 1) is empty, (-1, 0) has one unwalkable tile out of two, and (2, 0) and (0, -3) lie
        // outside x -2..1 and y -2..1.
        Assert.True(map.CanMoveTo(0, 0));
        Assert.True(map.CanMoveTo(new Str2DCoordIndexed(1, 0)));
        Assert.False(map.CanMoveTo(0, 1));
        Assert.False(map.CanMoveTo(-1, 0));
        Assert.False(map.CanMoveTo(2, 0));
        Assert.False(map.CanMoveTo(0, -3));
    }

    [Fact]
    public void GroupTileFilterKeepsTheTilesOfTheTypeInOrder()
    {
        TileMap.TileMap map = NewMap<TileMap.TileMap>(2, 2);
        Place<Tile>(map, 0, 0);
        TileCheckpoint_End end = Place<TileCheckpoint_End>(map, 0, 0);
        TileStepEvents events = Place<TileStepEvents>(map, 0, 0);
        TileCheckpoint_Start start = Place<TileCheckpoint_Start>(map, 0, 0);

        // Filtering by a base type also returns subclasses, in the order they were added, and
        // skips other types; an empty cell gives an empty array.
        Assert.Equal(new TileCheckpoint[] { end, start }, map.GetGroupTilesAt(0, 0).FilterAllTypes<TileCheckpoint>());
        Assert.Equal(new[] { events }, map.GetTilesAt<TileStepEvents>(0, 0));
        Assert.Equal(4, map.GetGroupTilesAt(0, 0).FilterAllTypes<Tile>().Length);
        Assert.Empty(map.GetGroupTilesAt(-1, 0).FilterAllTypes<Tile>());
    }

    [Fact]
    public void CheckpointsSubscribeToTheTileInTheirTriggeringDirection()
    {
        TileMap.TileMap map = NewMap<TileMap.TileMap>(4, 4);
        TileStepEvents own = Place<TileStepEvents>(map, 0, 0);
        TileStepEvents left = Place<TileStepEvents>(map, -1, 0);
        TileStepEvents right = Place<TileStepEvents>(map, 1, 0);
        TileStepEvents up = Place<TileStepEvents>(map, 0, 1);
        TileStepEvents down = Place<TileStepEvents>(map, 0, -1);
        TileCheckpoint checkpoint = Place<TileCheckpoint>(map, 0, 0);
        TileCheckpoint_End end = Place<TileCheckpoint_End>(map, 0, 0);
        TileCheckpoint_Start start = Place<TileCheckpoint_Start>(map, 0, 0);

        // Step-in and step-out listen to the neighbour in the direction; the end's arrival to its
        // own tile and the opposite neighbour; the start's arrival follows its step-in.
        foreach (var (direction, expected, opposite) in new[] { (EDirection.DIR_NONE, own, own), (EDirection.DIR_LEFT, left, right),
            (EDirection.DIR_RIGHT, right, left), (EDirection.DIR_UP, up, down), (EDirection.DIR_DOWN, down, up) })
        {
            // The same checkpoint objects are reused, with their private direction rewritten on
            // each pass.
            Host.Set(checkpoint, "m_eTriggeringTileDirection", direction);
            Assert.Equal(new[] { expected }, checkpoint.GetTilesToSubscribeOnStepIn(map));
            Assert.Equal(new[] { expected }, checkpoint.GetTilesToSubscribeOnStepOut(map));
            Assert.Empty(checkpoint.GetTilesToSubscribeOnArrival(map));
            Host.Set(end, "m_eTriggeringTileDirection", direction);
            Assert.Equal(new[] { own, opposite }, end.GetTilesToSubscribeOnArrival(map));
            Host.Set(start, "m_eTriggeringTileDirection", direction);
            Assert.Equal(new[] { expected }, start.GetTilesToSubscribeOnArrival(map));
        }
    }

    [Fact]
    public void TheGuardianIsKeptOffCheckpoints()
    {
        // Start and end checkpoints pass CanMoveTo but are refused to the guardian, while a plain
        // TileCheckpoint at (0, 1) is allowed. Unwalkable, empty and outside cells are refused as
        // usual.
        FFTileMap map = NewMap<FFTileMap>(4, 4);
        Place<Tile>(map, 0, 0);
        Place<Tile>(map, 1, 0);
        Place<TileCheckpoint_Start>(map, 1, 0);
        Place<TileCheckpoint_End>(map, -1, 0);
        Place<TileCheckpoint>(map, 0, 1);
        Place<Tile>(map, -1, -1, bWalkable: false);

        Assert.True(map.CanGuardianMoveTo(0, 0));
        Assert.True(map.CanGuardianMoveTo(0, 1));
        Assert.True(map.CanMoveTo(1, 0) && map.CanMoveTo(-1, 0));
        Assert.False(map.CanGuardianMoveTo(1, 0));
        Assert.False(map.CanGuardianMoveTo(-1, 0));
        Assert.False(map.CanGuardianMoveTo(-1, -1));
        Assert.False(map.CanGuardianMoveTo(0, -1));
        Assert.False(map.CanGuardianMoveTo(2, 0));
    }
}
