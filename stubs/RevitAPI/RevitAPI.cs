// Stand-in for Revit's API (RevitAPI.dll, RevitAPIUI.dll), which no registry serves: what
// CreateBeamTag calls, spelled as Revit spells it, and what builds a model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute(TransactionMode mode) : Attribute
    {
        public TransactionMode Mode => mode;
    }
}

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory { OST_StructuralFraming, OST_StructuralFramingTags }
    public enum BuiltInParameter { ALL_MODEL_INSTANCE_COMMENTS }
    public enum ViewDetailLevel { Fine }
    public enum TagMode { TM_ADDBY_CATEGORY }
    public enum TagOrientation { Horizontal }
    public enum LeaderEndCondition { Attached }
    public enum TransactionStatus { Started, Committed }

    public record ElementId(long Value);
    public record XYZ(double X, double Y, double Z);
    public class ElementSet { }

    public class Parameter
    {
        private string value;
        public bool Set(string value) { this.value = value; return true; }
        public string AsString() => value;
    }

    public class Category
    {
        public string Name { get; set; }
        public BuiltInCategory BuiltInCategory { get; set; }
        public ElementId Id => new ElementId((long)BuiltInCategory);
    }

    public class CategoryNameMap : List<Category> { }

    public class Settings
    {
        public CategoryNameMap Categories { get; } = new CategoryNameMap();
    }

    public class Document
    {
        internal List<Element> Elements { get; } = new List<Element>();
        public Settings Settings { get; } = new Settings();
        public View ActiveView { get; set; }

        public T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(Elements.Count + 1);
            Elements.Add(element);
            return element;
        }

        // Reads no .rfa, so, as Revit for a file it can't read, loads nothing.
        public bool LoadFamily(string filename) => false;
    }

    public class Transaction : IDisposable
    {
        public Transaction(Document document, string name) { }
        public TransactionStatus Start() => TransactionStatus.Started;
        public TransactionStatus Commit() => TransactionStatus.Committed;
        public void Dispose() { }
    }

    public class Element
    {
        private readonly Dictionary<BuiltInParameter, Parameter> parameters = new Dictionary<BuiltInParameter, Parameter>();
        private ElementId typeId;
        public ElementId Id { get; internal set; }
        public string Name { get; set; }
        public Category Category { get; set; }
        public Location Location { get; set; }
        public ElementId OwnerViewId { get; set; }
        public GeometryElement Geometry { get; set; }

        public Parameter get_Parameter(BuiltInParameter parameterId) => parameters.TryGetValue(parameterId, out var parameter) ? parameter : parameters[parameterId] = new Parameter();
        public GeometryElement get_Geometry(Options options) => Geometry;
        public ElementId ChangeTypeId(ElementId typeId) => this.typeId = typeId;
        public ElementId GetTypeId() => typeId;
    }

    public class FamilyInstance : Element { }
    public class Family : Element { }

    public class FamilySymbol : Element
    {
        public Family Family { get; set; }
    }

    public class View : Element
    {
        private readonly HashSet<ElementId> hiddenCategoryIds = new HashSet<ElementId>();

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            if (hide) hiddenCategoryIds.Add(categoryId); else hiddenCategoryIds.Remove(categoryId);
        }

        public bool GetCategoryHidden(ElementId categoryId) => hiddenCategoryIds.Contains(categoryId);
    }

    public class ViewPlan : View { }
    public class View3D : View { }

    public class IndependentTag : Element
    {
        private ElementId taggedElementId;
        public bool HasLeader { get; set; }
        public LeaderEndCondition LeaderEndCondition { get; set; }
        public XYZ TagHeadPosition { get; set; }

        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            return document.Add(new IndependentTag { OwnerViewId = ownerDBViewId, taggedElementId = referenceToTag.ElementId, HasLeader = addLeader, TagHeadPosition = pnt });
        }

        public ICollection<ElementId> GetTaggedLocalElementIds() => new List<ElementId> { taggedElementId };
    }

    public class Reference(Element element)
    {
        public ElementId ElementId => element.Id;
    }

    // With a view: the model elements and that view's own ones.
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        public FilteredElementCollector(Document document) { elements = document.Elements.ToList(); }

        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            elements = elements.Where(e => e.OwnerViewId == null || e.OwnerViewId == viewId);
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            elements = elements.Where(e => e.Category?.BuiltInCategory == category);
            return this;
        }

        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(type.IsInstanceOfType);
            return this;
        }

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Location { }

    public class LocationCurve : Location
    {
        public Curve Curve { get; set; }
    }

    public abstract class Curve
    {
        public abstract XYZ Evaluate(double parameter, bool normalized);
    }

    public class Line : Curve
    {
        private XYZ start, end;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2) => new Line { start = endpoint1, end = endpoint2 };

        // From 0 to its length, or to 1 when normalized.
        public override XYZ Evaluate(double parameter, bool normalized)
        {
            double dx = end.X - start.X, dy = end.Y - start.Y, dz = end.Z - start.Z;
            double t = normalized ? parameter : parameter / Math.Sqrt(dx * dx + dy * dy + dz * dz);
            return new XYZ(start.X + dx * t, start.Y + dy * t, start.Z + dz * t);
        }
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
        public ViewDetailLevel DetailLevel { get; set; }
    }

    public class GeometryObject { }
    public class GeometryElement : List<GeometryObject> { }
    public class EdgeArray : List<Edge> { }

    // Holds its geometry in model coordinates.
    public class GeometryInstance(GeometryElement instanceGeometry) : GeometryObject
    {
        public GeometryElement GetInstanceGeometry() => instanceGeometry;
    }

    public class Solid : GeometryObject
    {
        public double Volume { get; set; }
        public EdgeArray Edges { get; } = new EdgeArray();
    }

    public class Edge(params XYZ[] points)
    {
        public IList<XYZ> Tessellate() => points.ToList();
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class UIDocument(Autodesk.Revit.DB.Document document)
    {
        public Autodesk.Revit.DB.Document Document => document;
        public Autodesk.Revit.DB.View ActiveView => document.ActiveView;
    }
}
