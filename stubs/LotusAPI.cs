// Stands in for LotusAPI with only the members that RobotSimulator calls; its SceneViewer draws nothing.
namespace LotusAPI
{
    using PeterO.Cbor;
    using System;
    using System.Reflection;

    public class Json
    {
        internal CBORObject Obj;

        public byte[] CBOR => this.Obj.EncodeToBytes();

        public Json this[string key]
        {
            get => new Json { Obj = this.Obj[key] };
            set => this.Obj[key] = value.Obj;
        }

        public static Json FromCBOR(byte[] data) => new Json { Obj = CBORObject.DecodeFromBytes(data) };

        public static implicit operator Json(string text) => new Json { Obj = CBORObject.FromObject(text) };

        public string GetString(string def) => this.Obj?.AsString() ?? def;
    }

    public static class JsonUtils
    {
        public static T Read<T>(Json json, BindingFlags flags) => json.Obj.ToObject<T>();

        public static Json ToJson(object obj, BindingFlags flags) => new Json { Obj = CBORObject.FromObject(obj) };
    }

    public static class Logger
    {
        public static void Debug(string message) => Console.WriteLine(message);
    }
}

namespace LotusAPI.Math
{
    public class Matrix44d
    {
        public double[] Data { get; set; } = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        public static Matrix44d Eye() => new Matrix44d();

        public static Matrix44d operator *(Matrix44d a, Matrix44d b)
        {
            var m = new Matrix44d { Data = new double[16] };
            for (int i = 0; i < 16; i++)
            {
                for (int k = 0; k < 4; k++)
                {
                    m.Data[i] += a.Data[i / 4 * 4 + k] * b.Data[k * 4 + i % 4];
                }
            }
            return m;
        }
    }
}

namespace LotusAPI.MV
{
    using PeterO.Cbor;
    using System.Collections.Generic;
    using System.IO;

    public class GObject
    {
        public Dictionary<string, string> Infos { get; set; } = new Dictionary<string, string>();

        public Dictionary<string, GObject> Meshes { get; set; } = new Dictionary<string, GObject>();

        public static GObject CreateEmptyObject() => new GObject();

        public string GetInfo(string key) => this.Infos[key];

        public void SetInfo(string key, string value) => this.Infos[key] = value;

        public bool HasMesh(string name) => this.Meshes.ContainsKey(name);

        public GObject GetMesh(string name) => this.Meshes[name];

        public void AddMesh(string name, GObject mesh) => this.Meshes[name] = mesh;

        public static GObject ReadASD(string file) => CBORObject.DecodeFromBytes(File.ReadAllBytes(file)).ToObject<GObject>();

        public static void WriteASD(string file, GObject obj) => File.WriteAllBytes(file, CBORObject.FromObject(obj).EncodeToBytes());
    }
}

namespace LotusAPI.Robotics
{
    using LotusAPI.Math;
    using System.Collections.Generic;

    public class RobotModel
    {
        public Matrix44d BaseMatrix { get; set; } = Matrix44d.Eye();

        public List<Matrix44d> Joints { get; set; } = new List<Matrix44d>();

        public Matrix44d ForwardCAD(double[] q, int i = int.MaxValue)
        {
            var m = this.BaseMatrix;
            for (int k = 0; k <= i && k < this.Joints.Count; k++)
            {
                double c = System.Math.Cos(q[k]), s = System.Math.Sin(q[k]);
                m = m * this.Joints[k] * new Matrix44d { Data = new[] { c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 } };
            }
            return m;
        }

        public Matrix44d Forward(double[] q) => this.ForwardCAD(q);
    }
}

namespace LotusAPI.Controls
{
    using LotusAPI.Math;
    using LotusAPI.MV;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class SceneViewer : Control
    {
        public Scene Scene { get; } = new Scene();
    }

    public class Scene : Dictionary<string, SceneNode>
    {
        public SceneNode Add(string name) => this[name] = new SceneNode();
    }

    public class SceneNode : Dictionary<string, Matrix44d>
    {
        public Matrix44d Matrix { get; set; } = Matrix44d.Eye();

        public void AddCoordinates(string name, double size) => this[name] = Matrix44d.Eye();

        public void Add(string name, GObject mesh, Color color) => this[name] = Matrix44d.Eye();

        public void SetMatrix(string name, Matrix44d m) => this[name] = m;
    }
}
