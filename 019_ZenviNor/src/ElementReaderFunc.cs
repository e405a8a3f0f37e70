using ZenviNor.FileFormats.Dgn.DgnElements;internal delegate DgnElementBase ElementReaderFunc();
