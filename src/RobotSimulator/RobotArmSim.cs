/*
 * Loads and saves a robot arm's kinematic model and named CAD meshes in an ASD container, and
 * shows the arm in a scene viewer. Load decodes the "Model" info, which is Base64 CBOR JSON, into
 * RobotModel and collects meshes under fixed part names, and Save writes the same layout back.
 * AddToScene must run before UpdateScene, because UpdateScene finds the scene node by Name and
 * poses each part from the joint values q.
 */
namespace RobotSimulator
{
    using LotusAPI;
    using LotusAPI.Controls;
    using LotusAPI.Math;
    using LotusAPI.MV;
    using LotusAPI.Robotics;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// 机械臂仿真模型
    /// </summary>
    public class RobotArmSim
    {
        public string Name { get; set; } = "MyRobot";
         
        /// <summary>
        /// 机器人在场景中的位置
        /// </summary>
        public Matrix44d Matrix { get; set; } = Matrix44d.Eye();

        public Color Color { get; set; } = Color.Yellow;

        /// <summary>
        /// 机器人模型
        /// </summary>
        public RobotModel RobotModel { get; set; } = new RobotModel();

        /// <summary>
        /// CAD 模型
        /// </summary>
        public Dictionary<string,Object> CadModels { get; set; } = new Dictionary<string, object>();

        public RobotArmSim()
        {
        }

        public void Load(string file)
        {
            var obj = GObject.ReadASD(file);
            var json = Json.FromCBOR(Convert.FromBase64String(obj.GetInfo("Model")));
            var ver_cur = new Version("1.0");
            var ver_file = new Version(json["Version"].GetString("1.0"));
            // The model is read whatever the version, but meshes load only when the file version
            // is at most 1.0; a file marked "1.1" ends with an empty CadModels.
            this.RobotModel = JsonUtils.Read<RobotModel>(json, BindingFlags.Instance | BindingFlags.Public);
            // Reset so meshes from an earlier Load do not remain.
            this.CadModels = new Dictionary<string, object>();
            Logger.Debug("FileVersion = " + ver_file);
            if (ver_file <= ver_cur)
            {
                foreach (string name in new string[] {"BASE","J1","J2","J3","J4","J5","J6","TOOL"})
                {
                    if (obj.HasMesh(name))
                    {
                        this.CadModels[name] = obj.GetMesh(name);
                    }
                }
            }
        }

        public void Save(string file)
        {
            var json = JsonUtils.ToJson(this.RobotModel, BindingFlags.Instance | BindingFlags.Public);
            // Stamped "1.0" to match ver_cur in Load, so saved files pass its mesh check.
            json["Version"] = "1.0";
            var obj = GObject.CreateEmptyObject();
            obj.SetInfo("Model", Convert.ToBase64String(json.CBOR));
            // Any key can be written, but Load reads back only the eight fixed part names.
            foreach (var item in this.CadModels)
            {
                obj.AddMesh(item.Key, item.Value as GObject);
            }
            GObject.WriteASD(file, obj);
        }

        public void AddToScene(SceneViewer sv)
        {
            var node = sv.Scene.Add(this.Name);
            node.AddCoordinates("BASE_COORD",500);
            node.AddCoordinates("TOOL_COORD",300);
            foreach (var item in this.CadModels)
            {
                var m = item.Value as GObject;
                if (m != null)
                {
                    // Child nodes take the dictionary key as their name, which UpdateScene uses to
                    // set their matrices.
                    node.Add(item.Key, m, this.Color);
                }
            }
        }

        public void UpdateScene(SceneViewer sv , double[] q)
        {
            var node =sv.Scene[ this.Name];
            // Places the whole arm, while the calls below pose each part.
            node.Matrix = this.Matrix;
            node.SetMatrix("BASE",this.RobotModel.BaseMatrix);
            // For i from 0 to 6 this sets J1 through J7, each from ForwardCAD(q, i).
            for (int i = 0; i < 7; i++)
            {
                node.SetMatrix("J" + (i + 1), this.RobotModel.ForwardCAD(q,i));
            }
            // The tool axes use Forward(q), while the tool mesh uses ForwardCAD(q).
            node.SetMatrix("TOOL_COORD", this.RobotModel.Forward(q));
            node.SetMatrix("TOOL", this.RobotModel.ForwardCAD(q));
        }
    }
}
