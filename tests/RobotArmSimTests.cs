/*
 * Checks RobotArmSim on a two-joint model whose second joint is offset 100 along x, with one empty
 * mesh J1: saving then loading must keep the joints and meshes, and the scene must hold the
 * frames, the meshes and the tool pose.
 */
namespace RobotSimulator.Tests
{
    using LotusAPI.Controls;
    using LotusAPI.Math;
    using LotusAPI.MV;
    using System;
    using System.IO;
    using Xunit;

    public class RobotArmSimTests
    {
        private readonly RobotArmSim robot = new RobotArmSim();

        public RobotArmSimTests()
        {
            this.robot.RobotModel.Joints.Add(Matrix44d.Eye());
            this.robot.RobotModel.Joints.Add(new Matrix44d { Data = new double[] { 1, 0, 0, 100, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 } });
            this.robot.CadModels["J1"] = GObject.CreateEmptyObject();
        }

        [Fact]
        public void SaveThenLoadGivesBackJointsAndMeshes()
        {
            var file = Path.GetTempFileName();
            this.robot.Save(file);
            var loaded = new RobotArmSim();
            loaded.Load(file);
            Assert.Equal(this.robot.RobotModel.Joints[1].Data, loaded.RobotModel.Joints[1].Data);
            Assert.Equal(new[] { "J1" }, loaded.CadModels.Keys);
        }

        [Fact]
        public void SceneHoldsMeshesAtThePose()
        {
            // An entry that is not a mesh must be left out of the scene, as the key check below
            // expects.
            this.robot.CadModels["X"] = "not a mesh";
            var sv = new SceneViewer();
            this.robot.AddToScene(sv);
            Assert.Equal(new[] { "BASE_COORD", "TOOL_COORD", "J1" }, sv.Scene[this.robot.Name].Keys);
            this.robot.UpdateScene(sv, new[] { Math.PI / 2, 0 });
            // With the first joint at π/2, the 100-unit x offset of the second joint turns onto y,
            // so Data[7] (row 1, column 3 of the row-major matrix) must be 100 to 9 places.
            Assert.Equal(100, sv.Scene[this.robot.Name]["TOOL_COORD"].Data[7], 9);
        }
    }
}
