using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CALVADOR.Common.Utils.RevitMEP;
using CALVADOR.Revit.Plugin.Common.RevitDataPackage;
using CALVADOR.Revit.Plugin.Common.Utils;
using CALVADOR.Revit.Plugin.Common.ZHRevit;
using System.Collections.Generic;
using Xunit;

namespace CreateBeamTag.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// A plan view, active, with two structural beams.
        /// </summary>
        private static (Document, FamilyInstance[]) PlanWithTwoBeams()
        {
            var doc = new Document();
            doc.ActiveView = doc.Add(new ViewPlan());
            var framing = new Category { Name = "结构框架", BuiltInCategory = BuiltInCategory.OST_StructuralFraming };
            return (doc, new[] { doc.Add(new FamilyInstance { Category = framing }), doc.Add(new FamilyInstance { Category = framing }) });
        }

        private class CommandWithoutAuthorize : ZHExternalCommand
        {
            public override Result ZHExecute(RevitProfessionalWorkData data, ref string message) => Result.Succeeded;
        }

        [Fact]
        public void ExecuteIsRefusedWithoutLicenceAndWritesNothing()
        {
            var (doc, beams) = PlanWithTwoBeams();
            var data = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = new UIDocument(doc) } };
            string message = "";
            Assert.Equal(Result.Failed, new ExternalCommand().Execute(data, ref message, new ElementSet()));
            Assert.Equal("未获得插件授权，无法使用该功能。", message);
            Assert.All(beams, beam => Assert.Null(beam.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString()));

            Assert.Equal(Result.Failed, new CommandWithoutAuthorize().Execute(data, ref message, new ElementSet()));
            Assert.Equal("插件缺少授权信息，无法使用。", message);
        }

        [Fact]
        public void GetLineOriginsTakesEdgePointsOfRealSolidsOnly()
        {
            var solid = new Solid { Volume = 1 };
            solid.Edges.Add(new Edge(new XYZ(0, 0, 0), new XYZ(1, 0, 0)));
            var nearZero = new Solid { Volume = 1E-9 };
            nearZero.Edges.Add(new Edge(new XYZ(5, 5, 5), new XYZ(6, 5, 5)));
            var nested = new Solid { Volume = 2 };
            nested.Edges.Add(new Edge(new XYZ(0, 0, 3), new XYZ(1, 0, 3)));
            var beam = new FamilyInstance { Geometry = new GeometryElement { solid, nearZero, new GeometryInstance(new GeometryElement { nested, nearZero }) } };

            Assert.Equal(new[] { new XYZ(0, 0, 0), new XYZ(1, 0, 0), new XYZ(0, 0, 3), new XYZ(1, 0, 3) }, new ExternalCommand().GetLineOrigins(beam));
            Assert.Empty(new ExternalCommand().GetLineOrigins(new FamilyInstance()));
        }

        [Fact]
        public void IsDelTagedSeesOnlyTagsOfTheActiveView()
        {
            var (doc, beams) = PlanWithTwoBeams();
            VersionDiffUtil.NewTag(doc, beams[0].Id, new Reference(beams[0]), TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, new XYZ(0, 0, 0));
            var otherView = doc.Add(new ViewPlan());
            IndependentTag.Create(doc, otherView.Id, new Reference(beams[1]), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, new XYZ(0, 0, 0));

            Assert.True(new AuroraTool().IsDelTaged(new List<Element> { beams[0] }, doc));
            Assert.False(new AuroraTool().IsDelTaged(new List<Element> { beams[1] }, doc));
        }
    }
}
