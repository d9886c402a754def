// Example host doing Revit's part: a plan view with two beams; runs the command as Revit would.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CreateBeamTag;
using System;

var doc = new Document();
doc.ActiveView = doc.Add(new ViewPlan { Name = "标高 1" });
var framing = new Category { Name = "结构框架", BuiltInCategory = BuiltInCategory.OST_StructuralFraming };
doc.Settings.Categories.Add(framing);
for (int i = 0; i < 2; i++)
{
    var curve = Line.CreateBound(new XYZ(0, i * 20, 10), new XYZ(30, i * 20, 10));
    doc.Add(new FamilyInstance { Name = "300 x 600mm", Category = framing, Location = new LocationCurve { Curve = curve } });
}
var data = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = new UIDocument(doc) } };
string message = "";
Result result = new ExternalCommand().Execute(data, ref message, new ElementSet());
Console.WriteLine($"{result}: {message}");
