using cpp = global::System;
using st = global::System;
using mn = global::System;
using spx = global::System;
using sl = global::System;
using cod = global::System;
using cpp3 = global::System;
using System;

static partial class PathRelaxationKernels {
	/// <summary>
	/// Ослабляет стоимость в указанной позиции таблицы: записывает меньшее из текущего значения и новой стоимости.
	/// </summary>
	/// <param name="cost">Базовая стоимость (сдвигается влево на 5 бит).</param>
	/// <param name="index">Индекс позиции в таблице стоимостей.</param>
	/// <param name="extra">Добавка к сдвинутой стоимости.</param>
	/// <param name="costs">Указатель на таблицу стоимостей.</param>
	private static unsafe void RelaxCost(PathRelaxationKernels.NodeIndex cost, PathRelaxationKernels.NodeIndex index, PathRelaxationKernels.NodeIndex extra, uint* costs) {
		// Candidate is cost shifted left 5 bits plus extra; cost 3 and extra 4 give 100. The table
		// entry is compared as unsigned and overwritten only with the smaller value, at 4 bytes
		// per entry.
		uint l = (uint)((cost << 5) + extra);
		*(int*)((nint)costs + (nint)((uint)index * 4ul)) = (int)System.Math.Min(*(uint*)((nint)costs + (nint)((uint)index * 4ul)), l);
	}
}
