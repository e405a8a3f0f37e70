/// <summary>
/// Entity record that copies fourteen properties (level, index, count, offset, length, flag, mode,
/// kind, color, line type, weight, style, extra and label) from a source record and adds a title, a
/// category, a subtitle and a byte array. Equality requires the same runtime type, base IsEqualTo
/// and ordinal equality of the three strings, where two nulls are equal. The byte array takes no
/// part in equality or hashing. The hash folds the base hash with each string hash, counting null
/// as 0, by multiplying by 397 and XOR-ing. CreateEntity only delegates to the base class.
/// </summary>
internal class ResourceRecord : EntityRecord2
	{
		private byte[] data;

		private string title;

		private string category;

		private string subtitle;

		internal ResourceRecord(EntityRecord2 source)
		{
			SetLevel(source.GetLevel());
			SetIndex(source.GetIndex());
			SetCount(source.GetCount());
			SetOffset(source.GetOffset());
			SetLength(source.GetLength());
			SetFlag(source.GetFlag());
			SetMode(source.GetMode());
			SetKind(source.GetKind());
			SetColor(source.GetColor());
			SetLineType(source.GetLineType());
			SetWeight(source.GetWeight());
			SetStyle(source.GetStyle());
			SetExtra(source.GetExtra());
			SetLabel(source.GetLabel());
		}

		internal string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		internal string Category
		{
			get
			{
				return category;
			}
			set
			{
				category = value;
			}
		}

		internal string Subtitle
		{
			get
			{
				return subtitle;
			}
			set
			{
				subtitle = value;
			}
		}

		public byte[] Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		public override TextFont CreateEntity(DeviceContext context)
		{
			return base.CreateEntity(context);
		}

		public override string ToString()
		{
			return string.Format("New ImageBuild => {0} -> SpnMod {1}.{2};", new object[4]
			{
				base.ToString(),
				Title,
				Category,
				Subtitle
			});
		}

		protected bool ContentEquals(ResourceRecord other)
		{
			if (IsEqualTo(other) && string.Equals(title, other.title) && string.Equals(category, other.category))
			{
				return string.Equals(subtitle, other.subtitle);
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (this == obj)
			{
				return true;
			}
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return ContentEquals((ResourceRecord)obj);
		}

		public override int GetHashCode()
		{
			return ((((base.GetHashCode() * 397) ^ ((title != null) ? title.GetHashCode() : 0)) * 397) ^ ((category != null) ? category.GetHashCode() : 0)) * 397 ^ ((subtitle != null) ? subtitle.GetHashCode() : 0);
		}
	}
