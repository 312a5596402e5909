/*
 * Shows one robot arm in a window: the robot is loaded from the file named by the first argument,
 * if one is given, then added to a scene viewer and posed.
 */
namespace RobotSimulator
{
    using LotusAPI.Controls;
    using System;
    using System.Linq;
    using System.Windows.Forms;

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var sv = new SceneViewer { Dock = DockStyle.Fill };
            var robot = new RobotArmSim();
            if (args.Length > 0)
            {
                robot.Load(args[0]);
            }
            robot.AddToScene(sv);
            // Arguments after the first become joint values, and double.Parse throws on any that
            // is not numeric.
            robot.UpdateScene(sv, args.Skip(1).Select(double.Parse).ToArray());
            var form = new Form { Text = robot.Name };
            form.Controls.Add(sv);
            Application.Run(form);
        }
    }
}
