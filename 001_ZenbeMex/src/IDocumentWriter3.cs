/*
 * Disposable writer. Open takes size, code, location and access flags and hands back a raw session
 * through an out parameter. Begin and End calls follow. The writer also maps anchors forward and
 * backward, exposes title, visibility, read-only state, options, style, color and border, and
 * registers or removes update and change handlers.
 */
using System;

#nullable disable
internal interface IDocumentWriter3 : IDisposable
{
  void Open(int width, int height, CodeResult code, int left, int top, AccessFlags2 access, out IRawSession session);

  void Begin();

  void End();

  AnchorRef MapForward(AnchorRef anchor);

  AnchorRef MapBackward(AnchorRef anchor);

  bool IsOpen();

  INativeHandleHolder GetOptions();

  string GetTitle();

  void SetTitle(string title);

  bool GetVisible();

  void SetVisible(bool visible);

  bool IsReadOnly();

  IChartDataSession GetStyle();

  ResultKind GetColor();

  void SetColor(ResultKind color);

  BorderStyle GetBorder();

  void SetBorder(BorderStyle border);

  void AddUpdateHandler(UpdateHandler handler);

  void RemoveUpdateHandler(UpdateHandler handler);

  void AddChangeHandler(ChangeHandler handler);

  void RemoveChangeHandler(ChangeHandler handler);
}
