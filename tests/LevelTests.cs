using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The shipped level files, the world editor's rebuild through Storage.saveLevel and loadLevel, and the tracks' cup distances.</summary>
public class LevelTests
{
    /// <summary>What a level load reaches: scene 1's objects, and the world parts that GameManager.Start initializes.</summary>
    static void loadDefines()
    {
        Start.fresh();
        Scenes.loadScene1();
        StandIn.step();
    }

    [Fact]
    public void EveryLevelAndTheGarageLoadATrackWithTheSpawnOnIt()
    {
        loadDefines();

        // -1 is the garage, with the spawn of the last car lined up in it.
        for (int i = -1; i < 10; i++)
        {
            World.clear();
            WorldProperties.pMaterialSkybox = null;
            if (i < 0) Storage.loadLevelGarage(); else Storage.loadLevel(i);

            Assert.NotEmpty(World.mMiddlePath.mPoints);
            Assert.NotNull(WorldProperties.pMaterialSkybox);
            int spawn = i < 0 ? World.getInitialCarSpawnIndexGarage(Defines.nCars - 1) : World.getInitialCarSpawnIndexLevel(i);
            Assert.True(World.mMiddleDiscrete.indexValid(spawn), "level " + i);
        }
    }

    /// <summary>Scene 1 with level_ loaded behind the main menu and the world editor opened on it.</summary>
    static WorldEditor openEditor(int level_)
    {
        loadDefines();
        Profile.setLastLevelLoaded(level_);
        GameManager.pThis.setGameStateDemo();
        // An earlier start's handles went with its objects; the game loads scene 1 once.
        WorldEditor.mHandlesPath = null;
        WorldEditor.pThis.enable(true);
        return WorldEditor.pThis;
    }

    [Fact]
    public void ALevelEditedInTheWorldEditorIsRebuiltSavedAndLoadedBack()
    {
        // Storage.saveLevel(3) writes the level files in the test's Resources copy; they are restored after.
        string[] files = { Application.dataPath + "/Resources/level_3_track.bytes", Application.dataPath + "/Resources/level_3_properties.bytes" };
        byte[][] shipped = { File.ReadAllBytes(files[0]), File.ReadAllBytes(files[1]) };
        try
        {
            WorldEditor editor = openEditor(3);
            Assert.Equal(World.mMiddlePath.mPoints.Count, WorldEditor.mHandlesPath.Count);

            // Position point 3 dragged (the editor carries its control points along), position point 6 removed.
            Vector3 delta = new Vector3(5, 2, -3);
            WorldEditor.mHandlesPath[3].transform.position += delta;
            editor.dragHandle(WorldEditor.mHandlesPath[3], delta);
            Assert.True(editor.removePositionPoint(WorldEditor.mHandlesPath[6]));
            BezierPath edited = World.mMiddlePath;
            Vector3[] points = edited.mPoints.ToArray();
            StandIn.run(1f);
            Assert.NotSame(edited, World.mMiddlePath);
            Assert.Equal(points, World.mMiddlePath.mPoints);

            Storage.saveLevel(3);
            Storage.loadLevel(2);
            Storage.loadLevel(3);
            Assert.Equal(points, World.mMiddlePath.mPoints);
            openEditor(3);
            Assert.Equal(points, World.mMiddlePath.mPoints);
        }
        finally
        {
            File.WriteAllBytes(files[0], shipped[0]);
            File.WriteAllBytes(files[1], shipped[1]);
        }
    }

    [Fact]
    public void ARebuildWithNoEditLeavesALevelDrawnAtAScaleOtherThan1AsItWas()
    {
        WorldEditor editor = openEditor(1);
        BezierPath loaded = World.mMiddlePath;
        editor.setUpdate();
        StandIn.run(1f);

        Assert.NotSame(loaded, World.mMiddlePath);
        for (int i = 0; i < loaded.mPoints.Count; i++)
            Assert.True(loaded.mPoints[i] == World.mMiddlePath.mPoints[i], "point " + i);
    }

    [Fact]
    public void ThePointRemovedIsTheOneDraggedOntoAnotherAndAControlPointIsNotRemoved()
    {
        WorldEditor editor = openEditor(3);
        List<Vector3> points = new List<Vector3>(World.mMiddlePath.mPoints);
        Assert.False(editor.removePositionPoint(WorldEditor.mHandlesPath[4]));
        Assert.Equal(points, World.mMiddlePath.mPoints);

        // Position point 6 dragged onto position point 3, then removed with its two control points.
        Vector3 delta = WorldEditor.mHandlesPath[3].transform.position - WorldEditor.mHandlesPath[6].transform.position;
        WorldEditor.mHandlesPath[6].transform.position += delta;
        editor.dragHandle(WorldEditor.mHandlesPath[6], delta);
        points = new List<Vector3>(World.mMiddlePath.mPoints);
        points.RemoveRange(5, 3);
        Assert.True(editor.removePositionPoint(WorldEditor.mHandlesPath[6]));
        Assert.Equal(points, World.mMiddlePath.mPoints);
    }

    [Fact]
    public void ARebuiltPieceLetsGoOfItsOldMeshesAndItsSideWallMeetsTheNextWhereTheirCurveWraps()
    {
        loadDefines();
        AnimationCurve ramp = new AnimationCurve(), one = new AnimationCurve();
        ramp.keys = new[] { new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f) };
        one.keys = new[] { new Keyframe(0f, 1f) };
        WorldProperties.mSideCurveElevation[0] = ramp;
        WorldProperties.mSideCurveCamber[0] = one;
        WorldPiece a = World.mPieces[0], b = World.mPieces[1];
        Object[] old = { a.pFilterSide[0].sharedMesh, a.pFilterTrack.sharedMesh, a.pCollider.sharedMesh };

        // 28 columns from 0.62 in steps of 0.05: the last column takes 0.97, and the step after it wraps.
        float tex0 = 0, tex1 = 0, track = 0, x0 = 0.62f, x1 = 0;
        a.create(20, 47, ref tex0, ref tex1, ref x0, ref x1, ref track, 0);
        b.create(47, 74, ref tex0, ref tex1, ref x0, ref x1, ref track, 1);
        StandIn.step();

        Assert.All(old, mesh => Assert.True(mesh == null));
        int top = WorldProperties.nSideStrips[0];
        Vector3 seam = a.pFilterSide[0].sharedMesh.vertices[top * 28 + 27] - b.pFilterSide[0].sharedMesh.vertices[top * 28];
        Assert.True(seam.magnitude < 0.01f, "seam " + seam);
    }

    [Fact]
    public void ARemoteCupDistanceRowThatIsShortOrNotPositiveKeepsTheTracksDistances()
    {
        loadDefines();
        float track0 = DefinesRemote.getDistanceRequiredForCup(0, 9), track1 = DefinesRemote.getDistanceRequiredForCup(1, 0);
        var remote = new Dictionary<string, string> { { "cupDistancesLevel01", "03, 06, 07" },
                                                      { "cupDistancesLevel02", "0, 08, 08, 08, 12, 10, 10, 17, 13, 19" } };

        // What the remote configuration hands DefinesRemote when the garage opens.
        typeof(DefinesRemote).GetMethod("initializeFromFuse", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { remote });

        Assert.Equal(track0, DefinesRemote.getDistanceRequiredForCup(0, 9));
        Assert.Equal(track1, DefinesRemote.getDistanceRequiredForCup(1, 0));
    }
}
