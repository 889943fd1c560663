// The host example: builds the scene, starts it, then reads commands, one a line, from the file
// given as argument or from standard input. --data DIR sets the persistent data folder.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Console.OutputEncoding = System.Text.Encoding.UTF8;
int dataIndex = Array.IndexOf(args, "--data");
string dataPath = Path.GetFullPath(dataIndex >= 0 ? args[dataIndex + 1] : "drill-data");
var files = args.Where((a, i) => a != "--data" && (dataIndex < 0 || i != dataIndex + 1)).ToArray();

using var platform = new CloudPlatformServer();
Debug.Sink = message => Console.WriteLine($"[{Time.time,7:F2}] {message}");
DrillScene.Build(dataPath, platform.Url);
var host = new Host();
var input = files.Length > 0 ? new StreamReader(files[0]) : Console.In;
string line;
while ((line = input.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    if (!host.Execute(line)) break;
}
