// The host: plays the engine's part for the game's scripts. It builds the scene's objects, starts
// the stand-in servers a job needs, runs frames, performs the taps and prints what the panel shows.
// Usage: Host JOB [INPUT…] [--role FILE] [--tap NAME[=ARG]]… [--key Escape]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Host
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JobAttribute : Attribute
    {
        public string Name;
        public JobAttribute(string name) { Name = name; }
    }

    public class Job
    {
        public string Name;
        public List<string> Inputs = new List<string>();
        public List<string> Taps = new List<string>();
        public List<string> Keys = new List<string>();
        public string RoleFile = Path.Combine(AppContext.BaseDirectory, "GameServer", "role.json");
        public bool RoleGiven;
        public TextWriter Out;

        public void Print(string line) { Out.WriteLine(line); }
        /// <summary>Unless --role named one, the job's role is this sample of the game server's folder.</summary>
        public void DefaultRole(string name) { if (!RoleGiven) RoleFile = Path.Combine(AppContext.BaseDirectory, "GameServer", name); }
        public string Input(int i, string fallback) { return i < Inputs.Count ? Inputs[i] : fallback; }
    }

    public static partial class Jobs
    {
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            return Run(args, Console.Out);
        }

        /// <summary>Runs one job, printing to output; returns the exit code.</summary>
        public static int Run(string[] args, TextWriter output)
        {
            if (args.Length == 0)
            {
                output.WriteLine("usage: Host JOB [INPUT...] [--role FILE] [--tap NAME[=ARG]]... [--key Escape]");
                output.WriteLine("jobs: " + string.Join(", ", AllJobs().Keys.OrderBy(k => k)));
                return 2;
            }
            Job job = new Job { Name = args[0], Out = output };
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--role" && i + 1 < args.Length) { job.RoleFile = args[++i]; job.RoleGiven = true; }
                else if (args[i] == "--tap" && i + 1 < args.Length) job.Taps.Add(args[++i]);
                else if (args[i] == "--key" && i + 1 < args.Length) job.Keys.Add(args[++i]);
                else job.Inputs.Add(args[i]);
            }
            MethodInfo method;
            if (!AllJobs().TryGetValue(job.Name, out method))
            {
                output.WriteLine("unknown job: " + job.Name);
                return 2;
            }
            Scene.Reset();
            try
            {
                method.Invoke(null, new object[] { job });
            }
            catch (TargetInvocationException e)
            {
                output.WriteLine("error: " + e.InnerException);
                return 1;
            }
            finally
            {
                Scene.Shutdown();
            }
            return 0;
        }

        static Dictionary<string, MethodInfo> AllJobs()
        {
            Dictionary<string, MethodInfo> jobs = new Dictionary<string, MethodInfo>();
            foreach (MethodInfo m in typeof(Jobs).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                JobAttribute a = m.GetCustomAttribute<JobAttribute>();
                if (a != null) jobs[a.Name] = m;
            }
            return jobs;
        }
    }
}
