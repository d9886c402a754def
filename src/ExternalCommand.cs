/*
 * Labels beams in the active non-3D Revit view with their top or bottom elevation. A modal dialog
 * bound to CreateBeamTagViewModel supplies two choices: IsTop picks the highest or lowest edge
 * point returned by GetLineOrigins, and IsVisible hides all non-framing categories afterwards. The
 * dialog must end through its pick button, which hides it; closing it sets IsClosed and stops the
 * command. LoadFamily runs before the main transaction because it opens its own, and the symbol it
 * returns sets the type of every new tag.
 */
#region 引用命名空间
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CreateBeamTag.View;
using CreateBeamTag.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CALVADOR.Common.Models.RevitUI;
using CALVADOR.Common.Utils;
using CALVADOR.Common.Utils.RevitMEP;
using CALVADOR.Common.WPF.Base.Views;
using CALVADOR.Revit.Plugin.Author;
using CALVADOR.Revit.Plugin.Common.RevitDataPackage;
using CALVADOR.Revit.Plugin.Common.Utils;
using CALVADOR.Revit.Plugin.Common.ZHRevit;
#endregion
namespace CreateBeamTag;

[Authorize(pluginIDEncryption: "00000000-0000-0000-0000-000000000000", lastTaskTime: "2025-11-05 16:12:27", taskInterval: 5, isNewVersionExistedStopUse: true)]
[Transaction(TransactionMode.Manual)]
public class ExternalCommand : ZHExternalCommand
{
    public override Result ZHExecute(RevitProfessionalWorkData data, ref string message)
    {
        var uiDoc = data.UIDoc;
        var doc = uiDoc.Document;
        // A 3D active view ends the command with a message but still reports success, so Revit
        // records no failure.
        if (uiDoc.ActiveView is View3D)
        {
            MessageBox.Show("请在平面图下使用该功能！");
            return Result.Succeeded;
        }
        CreateBeamTagViewModel tagViewModel = new CreateBeamTagViewModel();
        CreateBeamTagWPF window = new CreateBeamTagWPF(data.PluginRibbonItem);
        window.DataContext = tagViewModel;
        tagViewModel.Window = window;
        window.ShowDialog();
        // IsClosed becomes true only through the window's Closed event; hiding the window via
        // PickCommand ends ShowDialog without closing it, so that path continues to tagging.
        if (window.IsClosed == true)
        {
            StopServer();
            return Result.Succeeded;
        }
        // The collector is scoped to the active view, so only framing in that view gets a comment
        // and a tag.
        FilteredElementCollector BeamCollector = new FilteredElementCollector(doc, doc.ActiveView.Id).OfCategory(BuiltInCategory.OST_StructuralFraming);
        // This must run before transaction.Start below, because LoadFamily starts its own
        // transaction and Revit allows only one open transaction per document.
        var symbol = LoadFamily(doc);
        using (Transaction transaction = new Transaction(doc, "CreateBeamTag"))
        {
            transaction.Start();
            foreach (var item in BeamCollector)
            {
                // Any failure for one beam is swallowed, so the rest of that beam's steps are
                // skipped and the loop moves on.
                try
                {
                    var element = item as FamilyInstance;
                    // If the element has no solid of positive volume, pts is empty and Max/Min
                    // below throw, so the beam gets neither a comment nor a tag.
                    List<XYZ> pts = GetLineOrigins(element);
                    if (tagViewModel.IsTop == true)
                    {
                        double max = pts.Max(m => m.Z);
                        // Z is in Revit internal feet, and multiplying by 0.3048 gives metres. For
                        // example, a top at 10 ft becomes 3.048 and is written as "3.048m" after
                        // the element name and label, replacing the existing Comments value.
                        element.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).Set(element.Name + " 梁顶标高 " + Math.Round(max * 0.3048, 3).ToString("0.000") + "m");
                    }
                    else
                    {
                        double min = pts.Min(m => m.Z);
                        element.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).Set(element.Name +" 梁底标高 "+ Math.Round(min * 0.3048, 3).ToString("0.000")+"m");
                    }
                    AuroraTool aurora = new AuroraTool();
                    // A new tag is created only when IsDelTaged returns false for this beam; the
                    // Comments value above is written either way.
                    if (!aurora.IsDelTaged(new List<Element>() { item }, doc))
                    {
                        // Normalized parameter 0.5 places the tag at the midpoint of the beam's
                        // location curve; a beam without a LocationCurve throws here and is
                        // skipped by the catch.
                        XYZ point = (item.Location as LocationCurve).Curve.Evaluate(0.5, true);
                        Reference rf = new Reference(item);
                        TagOrientation tagOrientation = TagOrientation.Horizontal;
                        TagMode tagMode = TagMode.TM_ADDBY_CATEGORY;
                        var tag = VersionDiffUtil.NewTag(doc, item.Id, rf, tagMode, tagOrientation, point);
                        tag.HasLeader = false;
                        if (tag.HasLeader)
                        {
                            tag.LeaderEndCondition = LeaderEndCondition.Attached;
                        }
                        // Switches the tag to the symbol from LoadFamily; if that was null, this
                        // throws after the tag already exists, leaving it with its default type.
                        tag.ChangeTypeId(symbol.Id);
                    }
                }
                catch
                {
                }
            }
            if (tagViewModel.IsVisible == true)
            {
                // Hides every category in the active view except those whose name contains the
                // framing text; a category that rejects the visibility change throws and is left
                // as it was.
                foreach (Category item in doc.Settings.Categories)
                {
                    try
                    {
                        if (item.Name.Contains("结构框架"))
                        {
                            VersionDiffUtil.SetCategoryHidden(doc.ActiveView, item, false);
                        }
                        else
                        {
                            VersionDiffUtil.SetCategoryHidden(doc.ActiveView, item, true);
                        }
                    }
                    catch
                    {
                    }
                }

            }
            // Comments, tags and visibility changes are committed together as one undo step.
            transaction.Commit();
        }
        MessageBox.Show("标注成功", "提示");
        StopServer();
        return Result.Succeeded;
    }
    /// <summary>
    /// Looks up the tag type by family name and loads the .rfa from the plugin's resources only
    /// when no match exists, then searches again. It returns null if the family is still missing,
    /// and the first symbol collected when several share that family.
    /// </summary>
    private FamilySymbol LoadFamily(Document doc)
    {
        FilteredElementCollector collector = new FilteredElementCollector(doc);
        collector.OfCategory(BuiltInCategory.OST_StructuralFramingTags).OfClass(typeof(FamilySymbol));

        foreach (FamilySymbol item in collector)
        {
            if (item.Family.Name.Equals("CALVADOR-梁标注"))
            {
                return item;
            }
        }

        string text = PathUtil.GetStaticResourcesDirectory("CreateBeamTag", "CALVADOR-梁标注.rfa");
        using (Transaction transaction = new Transaction(doc, "LoadFamily"))
        {
            transaction.Start();
            doc.LoadFamily(text);
            transaction.Commit();
        }

        FilteredElementCollector collector1 = new FilteredElementCollector(doc);
        collector1.OfCategory(BuiltInCategory.OST_StructuralFramingTags).OfClass(typeof(FamilySymbol));
        foreach (FamilySymbol item in collector1)
        {
            if (item.Family.Name.Equals("CALVADOR-梁标注"))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects tessellated edge points of every solid larger than 1E-6 cubic feet in the
    /// fine-detail geometry, including solids nested in geometry instances, which
    /// GetInstanceGeometry returns in model coordinates. Any exception returns the points gathered
    /// so far.
    /// </summary>
    public List<XYZ> GetLineOrigins(Element ele)
    {
        List<XYZ> points = new List<XYZ>();
        try
        {
            Options opt = new Options();
            opt.ComputeReferences = true;
            opt.DetailLevel = ViewDetailLevel.Fine;
            foreach (var geometryObject in ele.get_Geometry(opt))
            {
                if (geometryObject is Solid s)
                {
                    if (s.Volume > 1E-6)
                    {
                        foreach (var item in s.Edges)
                        {
                            foreach (var ptItem in (item as Edge).Tessellate())
                            {
                                points.Add(ptItem);
                            }
                        }
                    }
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    foreach (var geometryObjectInstance in instance.GetInstanceGeometry())
                    {
                        if (geometryObjectInstance is Solid instanceSolid)
                        {
                            if (instanceSolid.Volume > 1E-6)
                            {
                                foreach (var item in instanceSolid.Edges)
                                {
                                    foreach (var ptItem in (item as Edge).Tessellate())
                                    {
                                        points.Add(ptItem);
                                    }
                                }                                    
                            }
                        }
                    }
                }                   
            }
            return points;
        }
        catch
        {
            return points;
        }
    }

}
