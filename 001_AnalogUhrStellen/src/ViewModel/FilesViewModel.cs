/*
 * Builds the tree shown by the window: a bold root node, one node per cab file that has broken
 * instruments, and one leaf per broken gauge. Create scans every .ftd file under the Zusi data
 * path's RollingStock folder, including subfolders. Each file is parsed into a DriversCabFile.
 * Saving goes through a gauge leaf and writes its parent file. Depending on the RealSaving
 * setting, it either overwrites the file after keeping a one-time .org backup, or writes a
 * separate .test file. After a successful save the dirty flags of all gauges in that file are
 * cleared.
 */
using BrileLia;
using System;
using System.Xml.Linq;
using ZusiKlassenLib;
using Cab = ZusiKlassenLib.Cab;
using System.Xml;
using System.Reflection;
using log4net;
using System.IO;

namespace AnalogUhrStellen.ViewModel
{
  public class FilesViewModel : BaseTreeViewViewModel<FilesViewModel, object>
  {        
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public static FilesViewModel Create()
    {
      FilesViewModel returnValue = new FilesViewModel(null, "Führerstände");

      string path = StringHelper.BuildPath(Zusi.ZusiDataPath, new string[] { "RollingStock" });

      foreach (string ftd in Directory.EnumerateFiles(path, "*.ftd", SearchOption.AllDirectories))
      {
        using (FileStream fs = new FileStream(ftd, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          XDocument doc = XDocument.Load(XmlReader.Create(fs));
          Cab.DriversCabFile dcf = new Cab.DriversCabFile(ftd, doc.Root);
          // Files without broken instruments get no node, so an empty root means nothing needs
          // repair.
          if (dcf.HasBrokenInstruments)
            returnValue.Children.Add(new FilesViewModel(returnValue, dcf));
        }
      }
      if (ZusiGenericObject.EmptyObjects > 0)
        Log.FatalFormat("still {0} empty objects", ZusiGenericObject.EmptyObjects);
      return returnValue;
    }    

    /// <summary>
    /// No-arg constructor. Not to be called explicitly as it is required for Generics.
    /// </summary>
    public FilesViewModel() : base(null, false, false) { }

    /// <summary>
    /// Root node: it has a display name but no wrapped object.
    /// </summary>
    public FilesViewModel(FilesViewModel parent, string displayName) : base(parent, true, false)
    {
      _displayName = displayName;
      _object = null;
      this.IsBold = true;
    }

    /// <summary>
    /// File node: it adds one leaf per broken instrument of the file.
    /// </summary>
    public FilesViewModel(FilesViewModel parent, Cab.DriversCabFile dcf) : base(parent, true, false)
    {
      _displayName = dcf.Name;
      _object = dcf;
      this.IsBold = true;
      dcf.BrokenInstruments.ForEach(zi =>
      {
        _children.Add(new FilesViewModel(this, zi));
      });
    }

    public FilesViewModel(FilesViewModel parent, Cab.Zeigerinstrument zi) : base(parent, false, false)
    {
      _displayName = zi.InstrumentName;
      _object = zi;
      this.IsBold = false;
    }

    /// <summary>
    /// Only gauge leaves take over their instrument's dirty state; other nodes are left unchanged.
    /// </summary>
    public void CheckDirty()
    {
      if (_object is Cab.Zeigerinstrument)
        this.IsDirty = (_object as Cab.Zeigerinstrument).IsDirty;
    }

    public void SaveAll()
    {
      this.SaveObject();

      foreach (var child in _children)
        child.SaveAll();
    }

    /// <summary>
    /// Requires the parent to be a file node. The file's dirty state decides whether anything is
    /// written.
    /// </summary>
    public void SaveObject()
    {
      if (_object is Cab.Zeigerinstrument)
      {
        var dcf = _parent._object as Cab.DriversCabFile;

        if (!dcf.IsDirty)
          return;

        // Added before saving so the entry is part of the written file.
        dcf.AddMyAuthorEntry();

        string path = dcf.Path;

        if (AnalogUhrStellen.Properties.Settings.Default.RealSaving)
        {
          // Hauptdatei sichern in ".org"
          string path_org = path + ".org";
          // The backup is made only once, so a later save keeps the first copy. A failed copy is
          // ignored and the save still proceeds.
          if (!File.Exists(path_org))
          {
            try
            {
              File.Copy(path, path_org);
            }
            catch
            {
              // do nothing
            }
          }
          // now do the real saving
          try
          {
            dcf.Save(path);
          }
          catch (Exception ex)
          {
            Log.Fatal(ex.ToString());
            return;
          }
        }
        else // test version
        {
          // For example, "cab.ftd" becomes "cab.test" in the same folder; any previous test file
          // is removed first.
          string path_test = Path.ChangeExtension(path, ".test");
          if (File.Exists(path_test))
          {
            try
            {
              File.Delete(path_test);
            }
            catch
            {
              // do nothing
            }
          }
          try
          {
            dcf.Save(path_test);
          }
          catch (Exception ex)
          {
            Log.Fatal(ex.ToString());
            return;
          }
        }
        // A failed save has returned above, so its nodes stay dirty. Clears the dirty flag on all
        // sibling gauge nodes, because their changes went out in the same file.
        _parent.ClearDirty();
      }
    }

    /// <summary>
    /// Acts only on file nodes and resets each child gauge's flag.
    /// </summary>
    private void ClearDirty()
    {
      if (_object is Cab.DriversCabFile)
      {
        foreach (var child in _children)
          child.IsDirty = false;
      }
    }
  }
}
