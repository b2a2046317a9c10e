/*
 * Declares callback signatures that UI code can raise to report mouse events at row and column
 * positions, drawn or painted HRegion shapes, drawing state, product info and site IDs.
 */
using Sense.Algorithm.FSI;
using HalconDotNet;
namespace Sense.Algorithm.FSI.UI;

/// <summary>
/// isCtrl is optional and defaults to false, so invokers may pass only the first three arguments.
/// </summary>
public delegate void MagicMouseDown(int row, int col, bool isUp, bool isCtrl = false);

public delegate void ReduceMouseDown(int row, int col);

public delegate void SelectMouseUp(int row, int col);

public delegate void SubMouseDown(int row, int col);

public delegate void DrawingHandle(bool isDrawing);

public delegate void ProcMouseUp(ProductInfo product);

public delegate void DrawManualUp(HRegion draw);

public delegate void PaintEventHandler(HRegion paint);

public delegate void PaintMouseUp();

public delegate void ChangeSizeShow();

public delegate void DrawAnyMouseUp(int row, int col, bool end);

public delegate void SelectSiteUp(int siteID);
