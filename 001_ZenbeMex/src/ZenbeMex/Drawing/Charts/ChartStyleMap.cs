/*
 * Translates a chart type and style pair into a numeric style id, and translates an id back into a
 * style, using three dictionaries built once in the static constructor. GetStyleId folds the type
 * and style into one int key through GetKey, which first merges related chart types. It then looks
 * that key up in StyleIdsByKey and falls back to a per-style default id. StyleFromId reads a
 * reverse map derived from the other two maps and returns Normal for ids it does not know. Every
 * key stored in the forward table passes through the same GetKey normalization as every lookup, so
 * the table and the queries agree on which chart type a variant shares.
 */
using System.Collections.Generic;
using Acds = ZenbeMex.Drawing.Charts;

namespace ZenbeMex.Drawing.Charts
{
    /// <summary>
    /// Holds only static readonly lookup state, so all callers share the same three maps; after the
    /// static constructor finishes, nothing in the class writes to them again.
    /// </summary>
    internal static class ChartStyleMap
    {
        /// <summary>
        /// Returns the id for the exact normalized type and style when the table has one, otherwise
        /// the default id for the style alone. For example, ColumnStacked with Normal normalizes to
        /// BarStacked and yields 297, while ColumnStacked with Gradient keeps ColumnStacked, finds
        /// no table entry, and falls back to the Gradient default 210.
        /// </summary>
        internal static int GetStyleId(Acds::ChartType echartType, Acds::ChartStyle echartStyle)
        {
            // Both the table entries and this lookup go through GetKey, so a variant type finds
            // its base type's entries: LinePercentStacked with Saturated becomes the Line key and
            // returns 231.
            int key = GetKey(echartType, echartStyle);

            int value;
            // When the pair has no table entry and the style is also missing from DefaultStyleIds,
            // the indexer throws KeyNotFoundException; only the sixteen styles listed there can
            // fall back.
            if (!StyleIdsByKey.TryGetValue(key, out value))
                value = DefaultStyleIds[echartStyle];

            return value;
        }

        /// <summary>
        /// Reverse lookup from an id to the style it was registered under; an id absent from
        /// StylesById yields Normal rather than throwing. For example, 211 returns Outline from the
        /// Column table, and 224 returns Outline from the defaults.
        /// </summary>
        internal static Acds::ChartStyle StyleFromId(int ichartStyleKey)
        {
            Acds::ChartStyle value;
            if (StylesById.TryGetValue(ichartStyleKey, out value))
                return value;

            // Normal is also a registered style, for example under id 216, so a Normal result
            // alone does not show whether the id was known.
            return Acds::ChartStyle.Normal;
        }

        /// <summary>
        /// Builds the forward table from normalized keys to style ids; several pairs share one id,
        /// e.g. 386 is ShadedPlot for BoxAndWhisker, Funnel, Histogram, Sunburst and Waterfall. The
        /// collection initializer calls Add, so two entries whose keys coincide after GetKey
        /// normalization throw ArgumentException inside the static constructor. An entry for
        /// AreaStacked with a style Area already lists would collide this way, as would Column3D
        /// with a style Bar3D already lists. Entries under type -1 produce negative keys, since -1
        /// shifted left by 16 is -65536, and match only when a caller passes that same cast value.
        /// </summary>
        private static Dictionary<int, int> CreateStyleIdMap()
        {
            // Create a dictionary which maps a combination of chart type and style to a chart style index.
            Dictionary<int, int> styleIndexReverseMap = new Dictionary<int, int>()
            {
                // Area chart styles
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.Normal), 276 },
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.Shaded), 278 },
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.Grey), 279 },
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.Muted), 280 },
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.Saturated), 281 },
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.ShadedPlot), 282 },
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.Black), 283 },
                { GetKey(Acds::ChartType.Area, Acds::ChartStyle.Shadowed), 346 },

                // 3D Area chart styles
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Normal), 276 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Transparent2), 312 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Shaded), 313 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Grey), 314 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Muted), 280 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Saturated), 281 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.ShadedPlot), 282 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Black), 315 },
                { GetKey(Acds::ChartType.Area3D, Acds::ChartStyle.Shadowed), 350 },

                // Bar chart styles
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Normal), 216 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Shaded), 217 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Grey), 218 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Muted), 219 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Saturated), 220 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.ShadedPlot), 221 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Black), 222 },                
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Gradient), 223 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Flat), 225 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.OutlineBlack), 339 },
                { GetKey(Acds::ChartType.Bar, Acds::ChartStyle.Shadowed), 341 },

                // Stacked bar chart styles
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Normal), 297 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Original), 298 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Shaded), 299 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Grey), 300 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Muted), 301 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Saturated), 302 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.ShadedPlot), 303 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Black), 304 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Gradient), 223 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Flat), 306 },
                { GetKey(Acds::ChartType.BarStacked, Acds::ChartStyle.Shadowed), 348 },

                // 3D bar chart styles
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Normal), 286 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Shaded), 287 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Grey), 288 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Muted), 289 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Saturated), 290 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Transparent2), 292 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Gradient), 349 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Black), 294 },
                { GetKey(Acds::ChartType.Bar3D, Acds::ChartStyle.Flat), 296 },

                // 3D stacked bar chart styles
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Normal), 286 },
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Shaded), 299 },
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Grey), 288 },                
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Muted), 289 },
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Saturated), 290 },
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Original), 298 },
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Gradient), 349 },
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Black), 294 },
                { GetKey(Acds::ChartType.Bar3DStacked, Acds::ChartStyle.Flat), 296 },

                // Bubble chart styles
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Normal), 269 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Shaded), 270 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.OutlineBlack), 271 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Grey), 272 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Muted), 246 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Saturated), 242 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.ShadedPlot), 273 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Black), 248 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Blue), 275 },
                { GetKey(Acds::ChartType.Bubble, Acds::ChartStyle.Shadowed), 343 },

                // 3D bubble chart styles
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Normal), 269 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Shaded), 270 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Grey), 272 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Muted), 246 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Saturated), 242 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.ShadedPlot), 273 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Black), 248 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Blue), 275 },
                { GetKey(Acds::ChartType.Bubble3D, Acds::ChartStyle.Shadowed), 343 },

                // Column chart styles
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Normal), 201 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Original), 202 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Shaded), 203 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Grey), 205 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Muted), 206 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Saturated), 207 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.ShadedPlot), 208 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Black), 209 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Gradient), 210 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Outline), 211 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Flat), 212 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.OutlineBlack), 213 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Transparent1), 215 },
                { GetKey(Acds::ChartType.Column, Acds::ChartStyle.Shadowed), 340 },

                // 3D Column chart styles
                { GetKey(Acds::ChartType.Column3D, Acds::ChartStyle.Gradient), 293 },
                
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.Normal), 201 },
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.Shaded), 323 },
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.Muted), 325 },
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.Saturated), 326 },
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.ShadedPlot), 221 },
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.Black), 328 },                
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.Flat), 225 },
                { GetKey((Acds::ChartType)(-1), Acds::ChartStyle.Shadowed), 352 },

                // Doughnut chart styles
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Normal), 251 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Shaded), 252 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Grey), 253 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Muted), 254 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Saturated), 255 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.ShadedPlot), 256 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Black), 257 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Original), 310 },
                { GetKey(Acds::ChartType.Doughnut, Acds::ChartStyle.Blue), 260 },

                // Stock chart styles
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Normal), 322 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Shaded), 323 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Grey), 324 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Muted), 325 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Saturated), 326 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.ShadedPlot), 327 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Black), 328 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Blue), 330 },
                { GetKey(Acds::ChartType.Stock, Acds::ChartStyle.Shadowed), 352 },

                // Line chart styles
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Normal), 227 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Grey), 228 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Muted), 230 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Saturated), 231 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.ShadedPlot), 232 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Black), 233 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Flat), 235 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.OutlineBlack), 236 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Shaded), 237 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Original), 239 },
                { GetKey(Acds::ChartType.Line, Acds::ChartStyle.Shadowed), 342 },

                // 3D Line chart styles
                { GetKey(Acds::ChartType.Line3D, Acds::ChartStyle.Normal), 307 },
                { GetKey(Acds::ChartType.Line3D, Acds::ChartStyle.Muted), 311 },
                { GetKey(Acds::ChartType.Line3D, Acds::ChartStyle.Saturated), 308 },
                { GetKey(Acds::ChartType.Line3D, Acds::ChartStyle.Shaded), 299 },
                { GetKey(Acds::ChartType.Line3D, Acds::ChartStyle.Black), 309 },
                { GetKey(Acds::ChartType.Line3D, Acds::ChartStyle.Grey), 288 },

                // Pie chart styles
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Normal), 251 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Shaded), 252 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Grey), 253 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Muted), 254 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Saturated), 255 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.ShadedPlot), 256 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Black), 257 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Original), 259 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Blue), 260 },
                { GetKey(Acds::ChartType.Pie, Acds::ChartStyle.Shadowed), 344 },

                // Pie of Pie chart styles
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Normal), 333 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Shaded), 252 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Grey), 334 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Muted), 335 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Saturated), 336 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.ShadedPlot), 337 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Black), 338 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Original), 259 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Blue), 260 },
                { GetKey(Acds::ChartType.PieOfPie, Acds::ChartStyle.Shadowed), 344 },                

                // 3D Pie chart styles
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Normal), 262 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Grey), 264 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Muted), 265 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Saturated), 266 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.ShadedPlot), 267 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Black), 268 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Original), 259 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Shadowed), 345 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Shaded), 299 },
                { GetKey(Acds::ChartType.Pie3D, Acds::ChartStyle.Gradient), 349 },

                // Radar chart styles
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.Normal), 317 },
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.Shaded), 318 },
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.Muted), 206 },
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.Transparent2), 319 },
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.Saturated), 207 },
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.OutlineBlack), 321 },
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.Grey), 288 },
                { GetKey(Acds::ChartType.Radar, Acds::ChartStyle.Shadowed), 351 },

                // Scatter chart styles
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Normal), 240 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Original), 241 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Saturated), 242 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Muted), 246 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Blue), 247 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Black), 248 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.ShadedPlot), 250 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Grey), 288 },
                { GetKey(Acds::ChartType.Scatter, Acds::ChartStyle.Shadowed), 343 },

                // BoxAndWhisker chart styles                
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Normal), 406 },
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Shaded), 407 },
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Grey), 408 },                
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Black), 409 },
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Saturated), 385 },
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Blue), 247 },
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Shadowed), 343 },
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.Flat), 374 },
                { GetKey(Acds::ChartType.BoxAndWhisker, Acds::ChartStyle.ShadedPlot), 386 },

                // Funnel chart styles       
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Normal), 419 },
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Shaded), 423 },
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Grey), 424 },
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Muted), 425 },
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Saturated), 426 },                
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Black), 427 },
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Blue), 429 },
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.Gradient), 223 },
                { GetKey(Acds::ChartType.Funnel, Acds::ChartStyle.ShadedPlot), 386 },

                // Histogram chart styles
                { GetKey(Acds::ChartType.Histogram, Acds::ChartStyle.Normal), 366 },
                { GetKey(Acds::ChartType.Histogram, Acds::ChartStyle.Shaded), 367 },
                { GetKey(Acds::ChartType.Histogram, Acds::ChartStyle.Grey), 368 },                                
                { GetKey(Acds::ChartType.Histogram, Acds::ChartStyle.Muted), 369 },
                { GetKey(Acds::ChartType.Histogram, Acds::ChartStyle.Black), 370 },
                { GetKey(Acds::ChartType.Histogram, Acds::ChartStyle.Blue), 371 },
                { GetKey(Acds::ChartType.Histogram, Acds::ChartStyle.ShadedPlot), 386 },

                // Sunburst chart styles
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Normal), 381 },
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Shaded), 382 },
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Grey), 383 },                
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Muted), 384 },
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Saturated), 385 },                
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.ShadedPlot), 386 },
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Black), 387 },
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Blue), 260 },
                { GetKey(Acds::ChartType.Sunburst, Acds::ChartStyle.Original), 416 },

                // TreeMap chart styles
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.Normal), 410 },
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.Grey), 411 },
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.Muted), 412 },
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.Saturated), 413 },
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.ShadedPlot), 414 },
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.Black), 415 },
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.Original), 416 },
                { GetKey(Acds::ChartType.Treemap, Acds::ChartStyle.Shaded), 418 },

                // WaterFall chart styles
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Normal), 395 },
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Shaded), 396 },
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Grey), 397 },                
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Muted), 398 },
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Saturated), 399 },
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Black), 372 },
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Blue), 247 },
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.Flat), 389 },
                { GetKey(Acds::ChartType.Waterfall, Acds::ChartStyle.ShadedPlot), 386 },

                // Surface chart styles
                { GetKey(Acds::ChartType.Surface, Acds::ChartStyle.Blue), 275 },                
                { GetKey(Acds::ChartType.Surface3D, Acds::ChartStyle.Blue), 275 },
                { GetKey(Acds::ChartType.Surface3D, Acds::ChartStyle.Grey), 314 },

            };
            // The returned dictionary becomes StyleIdsByKey and is also the first source scanned
            // when the reverse map is built.
            return styleIndexReverseMap;
        }

        /// <summary>
        /// Packs a chart type and a style into one int, with the normalized type in the upper 16
        /// bits and the style in the lower 16, so the style can later be recovered with a 0xffff
        /// mask. For type t and style s the key is t * 65536 + s; t = 2 and s = 3 give 131075.
        /// Distinct pairs get distinct keys only while style values stay within 0 to 65535 and the
        /// shifted type does not overflow int.
        /// </summary>
        private static int GetKey(Acds::ChartType echartType, Acds::ChartStyle echartStyle)
        {
            // Stacked and percent-stacked variants reuse the style ids of their base type, so only
            // base types need table entries; any type not listed in this switch keeps its own
            // value.
            switch (echartType)
            {
                // Normalize chart types.
                case Acds::ChartType.AreaStacked:
                case Acds::ChartType.AreaPercentStacked:
                    echartType = Acds::ChartType.Area;
                    break;
                case Acds::ChartType.Area3DStacked:
                case Acds::ChartType.Area3DPercentStacked:
                    echartType = Acds::ChartType.Area3D;
                    break;
                case Acds::ChartType.BarPercentStacked:
                    echartType = Acds::ChartType.BarStacked;
                    break;
                case Acds::ChartType.Bar3DPercentStacked:
                    echartType = Acds::ChartType.Bar3DStacked;
                    break;
                case Acds::ChartType.ColumnStacked:
                case Acds::ChartType.ColumnPercentStacked:
                    // Stacked columns borrow the stacked bar ids for every style except Gradient,
                    // which keeps ColumnStacked; the table has no ColumnStacked entries, so a
                    // Gradient stacked column reaches the Gradient default 210 in GetStyleId.
                    echartType = echartStyle != Acds::ChartStyle.Gradient ? Acds::ChartType.BarStacked : Acds::ChartType.ColumnStacked;
                    break;
                case Acds::ChartType.Column3D:
                case Acds::ChartType.Column3DClustered:
                    // Plain and clustered 3D columns take the Bar3D ids, except Gradient, which
                    // stays Column3D and hits its own entry 293 instead of the Bar3D Gradient
                    // entry 349.
                    echartType = echartStyle != Acds::ChartStyle.Gradient ? Acds::ChartType.Bar3D : Acds::ChartType.Column3D;
                    break;
                case Acds::ChartType.Column3DStacked:
                case Acds::ChartType.Column3DPercentStacked:
                    // 3D stacked columns map to Bar3DStacked, except Gradient, which keeps
                    // Column3DStacked; with no table entry under that type, it falls back to the
                    // default 210.
                    echartType = echartStyle != Acds::ChartStyle.Gradient ? Acds::ChartType.Bar3DStacked : Acds::ChartType.Column3DStacked;
                    break;
                case Acds::ChartType.LineStacked:
                case Acds::ChartType.LinePercentStacked:
                    echartType = Acds::ChartType.Line;
                    break;
                // PieOfBar shares the PieOfPie ids, so PieOfBar with Grey returns 334.
                case Acds::ChartType.PieOfBar:
                    echartType = Acds::ChartType.PieOfPie;
                    break;
                // Pareto shares the Histogram ids, so Pareto with Muted returns 369.
                case Acds::ChartType.Pareto:
                    echartType = Acds::ChartType.Histogram;
                    break;
            }

            // The addition acts as a bitwise OR only while the style fits in the low 16 bits.
            // CreateStyleByIdMap relies on that when it masks the style back out of each key.
            return ((int)echartType << 16) + (int)echartStyle;
        }

        /// <summary>
        /// Per-style fallback ids used when a normalized type and style pair has no table entry;
        /// each listed style maps to a single id regardless of chart type. Outline's 224 appears
        /// nowhere in the forward table, so this map is the only source that lets StyleFromId(224)
        /// return Outline.
        /// </summary>
        private static Dictionary<Acds::ChartStyle, int> CreateDefaultStyleIds()
        {
            Dictionary<Acds::ChartStyle, int> res = new Dictionary<Acds::ChartStyle, int>
            {
                { Acds::ChartStyle.Normal, 216 },
                { Acds::ChartStyle.Muted, 206 },
                { Acds::ChartStyle.Saturated, 220 },
                { Acds::ChartStyle.Shaded, 252 },
                { Acds::ChartStyle.Flat, 212 },
                { Acds::ChartStyle.Shadowed, 346 },
                { Acds::ChartStyle.Gradient, 210 },
                { Acds::ChartStyle.Original, 239 },
                { Acds::ChartStyle.Transparent1, 215 },
                { Acds::ChartStyle.Transparent2, 312 },
                { Acds::ChartStyle.Outline, 224 },
                { Acds::ChartStyle.OutlineBlack, 213 },
                { Acds::ChartStyle.Black, 283 },
                { Acds::ChartStyle.Grey, 205 },
                { Acds::ChartStyle.Blue, 2601 },
                { Acds::ChartStyle.ShadedPlot, 208 }
            };

            return res;
        }

        /// <summary>
        /// Inverts the two forward maps into one id-to-style map, first from the type table and
        /// then from the defaults, keeping the first style found for each id. The order matters
        /// only where one id is registered under different styles; for 386, all five table entries
        /// carry ShadedPlot, so either source gives the same answer. Both parameters are only read
        /// here.
        /// </summary>
        private static Dictionary<int, Acds::ChartStyle> CreateStyleByIdMap(Dictionary<int, int> ichartStyleKeyToChartStyleIndex, Dictionary<Acds::ChartStyle, int> ichartStyleIndexByChartStyle)
        {
            Dictionary<int, Acds::ChartStyle> res = new Dictionary<int, Acds::ChartStyle>();
            foreach (KeyValuePair<int, int> chk in ichartStyleKeyToChartStyleIndex)
            {
                // Skipping ids already present keeps Add from throwing on the many ids that
                // several chart types share, such as 252 for Doughnut, Pie and PieOfPie with
                // Shaded.
                if (!res.ContainsKey(chk.Value))
                {
                    // The low 16 bits of each key hold its style, so the style is recovered
                    // without knowing the chart type. This also holds for the negative keys of
                    // type -1, because -65536 + s keeps s in its low 16 bits.
                    Acds::ChartStyle cs = (Acds::ChartStyle)(chk.Key & 0xffff);
                    res.Add(chk.Value, cs);
                }
            }

            // Defaults run second, so they fill only ids the type table never produced: 216 for
            // Normal is already present from Bar, while 224 for Outline is new and gets added
            // here.
            foreach (KeyValuePair<Acds::ChartStyle, int> chc in ichartStyleIndexByChartStyle)
            {

                // Without this check, defaults that repeat table ids, such as 210 for Gradient
                // from the Column entries, would make Add throw ArgumentException.
                if (!res.ContainsKey(chc.Value))
                    res.Add(chc.Value, chc.Key);
            }

            return res;
        }

        /// <summary>
        /// Forward table from GetKey keys to style ids; GetStyleId reads it, and the static
        /// constructor inverts it into StylesById.
        /// </summary>
        private static readonly Dictionary<int, int> StyleIdsByKey;
        /// <summary>
        /// Fallback id for each style when no type-specific entry exists; it is also the second
        /// source for the reverse map.
        /// </summary>
        private static readonly Dictionary<Acds::ChartStyle, int> DefaultStyleIds;

        /// <summary>
        /// Reverse map from id to style, built from both maps above and read only by StyleFromId.
        /// </summary>
        private static readonly Dictionary<int, Acds::ChartStyle> StylesById;
        /// <summary>
        /// Runs once before the first use of any member and fills the three readonly fields. If any
        /// builder throws, every later access to the class throws TypeInitializationException.
        /// </summary>
        static ChartStyleMap()
        {
            // CreateStyleIdMap calls only GetKey, which reads no static fields, so this first step
            // does not depend on the other fields being set.
            StyleIdsByKey = CreateStyleIdMap();
            DefaultStyleIds = CreateDefaultStyleIds();
            // Must come after both assignments above, because CreateStyleByIdMap enumerates those
            // two dictionaries; if moved earlier, it would receive null and throw.
            StylesById = CreateStyleByIdMap(StyleIdsByKey, DefaultStyleIds);
        }
    }
}
