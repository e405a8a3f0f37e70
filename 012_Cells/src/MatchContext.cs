/// <summary>
/// Walks the entries of a source range through a cursor and groups consecutive columns into runs
/// that a DabList then applies. TryExtend pulls entries one at a time, sorts each with Classify,
/// and grows BestRun while the columns stay consecutive and keep the same classified column; an
/// entry that breaks the run stays pending for the next call. CommitMatch copies the run into
/// CandidateRun, hands it to the list, then trims or clears BestRun. Reset must run before
/// scanning.
/// </summary>
internal sealed class MatchContext
{
    #region Private variables

#pragma warning disable
    /// <summary>
    /// 系列或数据源
    /// </summary>
#pragma warning restore
    [TrackedAttribute]
    internal Range2 Source;

    /// <summary>
    /// Both indexes start at the constructor value and become -1 in Release; StartIndex is the
    /// start passed to DabList.ApplyRange.
    /// </summary>
    internal int StartIndex;

    internal int CurrentIndex;

    /// <summary>
    /// Run built by TryExtend: slotIndex is its first column, ordinal its last, position the column
    /// Classify reported, and schemaType the first entry; slotIndex -1 means empty.
    /// </summary>
    internal ConstraintState BestRun;

    internal ConstraintState CandidateRun;


    /// <summary>
    /// Entry already taken from the cursor but not yet placed in a run; it is kept across TryExtend
    /// calls.
    /// </summary>
    private CellEditor currentEditor;
    private Cursor cursor;
    /// <summary>
    /// Column found by the latest Classify, or -1 when Classify returned before reading one.
    /// </summary>
    private int currentColumn;
    private bool scanFinished;

    #endregion

    #region Constructors
    internal MatchContext(int x)
    {
        StartIndex = x;
        CurrentIndex = x;
    }
    #endregion

    #region Properties
    internal int GetSourceValue()
    {
        return (Source == null) ? 0 : Source.bhzx;
    }

    #endregion

    #region Methods
    /// <summary>
    /// 初始化一些变量。
    /// </summary>
    internal void Reset()
    {
        // Scanning is possible only when Source, its bhzw and its biab flag are all present;
        // otherwise the scan is marked finished and TryExtend does no work.
        scanFinished = false;
        currentEditor = null;
        if (Source != null)
        {
            if (Source.bhzw != null)
            {
                if (Source.biab)
                {
                    cursor = Source.bhzw.apzp.mww();
                }
                else
                {
                    scanFinished = true;
                }
            }
            else
            {
                scanFinished = true;
            }
        }
        else
        {
            scanFinished = true;
        }
        BestRun = new ConstraintState(-1);
        CandidateRun = new ConstraintState(-1);

        CandidateRun.ordinal = -1;
    }



    /// <summary>
    /// 检查数据引用与当前阶段的关系。
    /// </summary>
    /// <param name="dataRef">数据引用，将被检查。</param>
    /// <param name="stageId">当前标签阶段。</param>
    /// <param name="folderLabels">文件夹标签。</param>
    /// <returns>取决于dataRef -1：无相关。</returns>
    internal int Classify(CellValue2 dataRef, int stageId, LayerState folderLabels)
    {
        // Returns 0 for entries with nonzero akts, 1 for entries to skip, and -1 for entries that
        // can join a run; e.g. with stageId 3, aktr 3 gives 1 and aktr 5 gives -1; with stageId
        // -1, aktr 5 gives 1 only if folderLabels maps aktq to 5.
        currentColumn = -1;

        //如果数据引用不含有，则返回0。
        if (dataRef.akts != 0)
        {
            return 0;
        }

        //获取范围或扫描用的列
        currentColumn = dataRef.aktr;
        if (currentColumn < 0)
        {
            return 1; //完成扫描
        }

        //如果范围列与当前引用相同
        if (currentColumn == stageId)
        {
            return 1;  //只是忽略检查名称，搜索完成
        }

        //如果当前扫描不搜索，则返回完成。
        if (stageId > -1)
        {
            return -1;
        }

        //获取名称文件夹的列为范围
        int column = folderLabels.omw(dataRef.aktq);

        //如果获得列
        if (column > -1)
        {
            //如果是相同的比较列，那就是好的。
            if (dataRef.aktr == column)
            {
                return 1;
            }
        }
        return -1; //继续搜索
    }


    /// <summary>
    /// 获取数据列表，点到列表
    /// </summary>
    /// <param name="va">搜索数据引用。</param>
    /// <param name="vd">当前搜索舞台。-1为空</param>
    /// <param name="vg">搜索数据引用。</param>
    /// <returns>
    /// 布尔：如果检索和获取的范围相同，则为TRUE（只获得一个值）。
    /// </returns>
    internal bool TryExtend(int va, int vd, LayerState vg)
    {
        //如果扫描结果为空和扫描未运行
        if (BestRun.slotIndex == -1 && !scanFinished)
        {
            // The loop runs only while no run is held, and it stops once the cursor is exhausted
            // or an entry cannot extend the current run.
            while (true)
            {
                //如果数据引用为空，则获取数据引用。
                if (currentEditor == null && cursor != null)
                {
                    int c = cursor.ackx();
                    if (c > -1)
                    {
                        currentEditor = new CellEditor(Source.bhzw, c);
                    }
                    else
                    {
                        scanFinished = true; //扫描已经完成
                        break;
                    }
                }

                //如果数据引用存在
                if (currentEditor != null)
                {
                    //检查数据源引用
                    int uaa = Classify(currentEditor.Cell, vd, vg);

                    //如果从完成上下搜索
                    if (uaa == 1)
                    {
                        currentEditor = null; //我们不需要任何结果，直接搜索下一个

                        // Once a run exists, a skipped entry ends the scan, so a run never spans a
                        // skipped entry.
                        if (BestRun.slotIndex != -1)
                        {
                            break;
                        }
                    }

                    //如果是相应的范围或知道范围
                    else if (uaa == -1)
                    {
                        if (BestRun.slotIndex == -1)
                        {
                            BestRun.ordinal = BestRun.slotIndex = currentEditor.GetColumn();
                            BestRun.schemaType = currentEditor;
                            BestRun.position = currentColumn;
                            currentEditor = null;
                        }

                        //或者如果是正常的，获取下一个
                        else if (BestRun.ordinal + 1 == currentEditor.GetColumn() && BestRun.position == currentColumn)
                        {
                            // Extends only when the column is exactly one past the run's end and
                            // has the same classified column; e.g. a run 4..5 accepts 6 but not 7.
                            BestRun.ordinal++;
                            currentEditor = null;
                        }

                        //否则就会打开，返回。
                        else
                        {
                            // The entry stays in currentEditor and seeds a run on a later call.
                            break;
                        }
                    }
                    else
                    {
                        // A 0 result forms a run on its own and always ends the scan; if a run
                        // already exists, the entry waits for the next call.
                        if (BestRun.slotIndex == -1)
                        {
                            BestRun.ordinal = BestRun.slotIndex = currentEditor.GetColumn();
                            BestRun.schemaType = currentEditor;
                            currentEditor = null;
                        }
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        //返回检索结果
        if (BestRun.slotIndex != -1)
        {
            //拷贝
            CandidateRun.slotIndex = BestRun.slotIndex;
            // True only for a single-column run directly after va; e.g. va 3 with run 4..4 gives
            // true, while 4..6 or 5..5 give false.
            CandidateRun.ordinal = BestRun.ordinal;

            //如果范围相同，则返回TRUE
            return (va + 1 == CandidateRun.slotIndex && CandidateRun.slotIndex == CandidateRun.ordinal);
        }

        return false;
    }


    /// <summary>
    /// 获取数据区间List，Point-to-List法。
    /// </summary>
    /// <param name="lb">数据源</param>
    /// <param name="vd">当前标签舞台。-1为空</param>
    /// <param name="vg">数据源不能突破极限。</param>
    /// <returns>
    /// BOOL：如果检索到范围而不是点，则为TRUE。
    /// </returns>
    internal bool CommitMatch(DabList lb, int vd, LayerState vg)
    {
        //第一次搜索
        int ccol = CandidateRun.ordinal;
        // ccol keeps the previous candidate's end before Reset, so the new run can be tested for
        // adjacency to it.
        CandidateRun.Reset();

        bool sameStage = TryExtend(ccol, vd, vg);

        //通过搜索范围的变化保存结果
        if (!sameStage)
        {
            lb.ApplyRange(StartIndex, ccol, CandidateRun);
        }

        //保存结果
        if (CandidateRun.slotIndex != -1)
        {
            lb.ApplyToRows(this, CandidateRun);
        }

        // If the list left CandidateRun ending before BestRun, BestRun keeps the rest from
        // CandidateRun.ordinal + 1; otherwise BestRun and currentColumn are cleared so the next
        // TryExtend scans on.
        if (CandidateRun.slotIndex != -1 && BestRun.slotIndex == CandidateRun.slotIndex)
        {
            CandidateRun.schemaType = BestRun.schemaType;

            if (CandidateRun.ordinal < BestRun.ordinal)
            {
                BestRun.slotIndex = CandidateRun.ordinal + 1;
            }

            //关闭搜索结果
            else
            {
                BestRun.ordinal = BestRun.slotIndex = -1;
                BestRun.position = -1;
                currentColumn = -1;
            }
        }

        return CandidateRun.slotIndex != -1;
    }

    /// <summary>
    /// 清除当前类的引用和值。
    /// </summary>
    internal void Release(ReportDataBuilder cx)
    {
        StartIndex = -1;
        CurrentIndex = -1;
        cursor = null;
        Source = null;
    }

    #endregion
}
