/*
 * Draws a circle filled from the bottom like a liquid level, in proportion to Progress over Max,
 * with optional centred text such as "42%". The constructor reads colours, text size, max,
 * progress, prefix and suffix from styled XML attributes. Every public setter stores its value and
 * calls Invalidate, which rebuilds the text paint before requesting a redraw. OnDraw paints the
 * empty part as the chord segment above the fill line and the filled part as the segment below it.
 * All settings round-trip through a Bundle on instance-state save and restore.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;

namespace ArrangeV3.Droid.CustomControls
{
    public class CircleProgressView : View
    {
        // Static
        private static readonly int _defaultFinishedColor = Color.Rgb(66, 145, 241);
        private static readonly int _defaultUnfinishedColor = Color.Rgb(204, 204, 204);
        private static readonly int _defaultTextColor = Color.Black;
        private static readonly int _defaultMax = 100;

        private Paint _textPaint;
        private float _textSize;
        private int _textColor;
        private int _progress;
        private int _max;
        private int _finishedColor;
        private int _unfinishedColor;
        private readonly float _defaultTextSize;
        private readonly int _minSize;

        private const string INSTANCE_STATE = "saved_instance";
        private const string INSTANCE_TEXT_COLOR = "text_color";
        private const string INSTANCE_TEXT_SIZE = "text_size";
        private const string INSTANCE_IS_DRAW_TEXT = "is_draw_text";
        private const string INSTANCE_FINISHED_STROKE_COLOR = "finished_stroke_color";
        private const string INSTANCE_UNFINISHED_STROKE_COLOR = "unfinished_stroke_color";
        private const string INSTANCE_MAX = "max";
        private const string INSTANCE_PROGRESS = "progress";
        private const string INSTANCE_SUFFIX = "suffix";
        private const string INSTANCE_PREFIX = "prefix";
        /// <summary>
        /// No XML attribute sets it, so text stays hidden unless code or restored state turns it
        /// on.
        /// </summary>
        private bool _isDrawText;

        public CircleProgressView(Context context)
            : this(context, null)
        {
        }

        public CircleProgressView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        private readonly RectF _rectF = new RectF();

        private string _prefixText = "";
        private string _suffixText = "%";

        /// <summary>
        /// Shared by both arcs. With its default fill style, each DrawArc with useCenter false
        /// paints a solid chord segment.
        /// </summary>
        private readonly Paint _paint = new Paint();

        public CircleProgressView(
            Context context, IAttributeSet attrs,
            int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            _defaultTextSize = Extensions.GetPxFromSp(18, Resources);
            _minSize = (int)Extensions.GetPxFromDPs(100, Resources);

            var attributes = context.Theme.ObtainStyledAttributes(
                attrs,
                Resource.Styleable.CircleProgress,
                defStyleAttr, 0);

            InitByAttributes(attributes);

            // Every value has been copied out by now, so the TypedArray can go back to the system.
            attributes.Recycle();

            InitPainters();

        }

        /// <summary>
        /// Text colour and size are stored before Max and Progress go through their setters,
        /// because each setter's Invalidate builds the text paint from those fields. Max comes
        /// first so that Progress wraps against it.
        /// </summary>
        private void InitByAttributes(TypedArray attributes)
        {
            _finishedColor = attributes.GetColor(Resource.Styleable.CircleProgress_color_finished_stroke, _defaultFinishedColor);
            _unfinishedColor = attributes.GetColor(Resource.Styleable.CircleProgress_color_unfinished_stroke, _defaultUnfinishedColor);
            _textColor = attributes.GetColor(Resource.Styleable.CircleProgress_color_text, _defaultTextColor);
            _textSize = attributes.GetDimension(Resource.Styleable.CircleProgress_progress_text_size, _defaultTextSize);
            Max = attributes.GetInt(Resource.Styleable.CircleProgress_progress_max, _defaultMax);
            Progress = attributes.GetInt(Resource.Styleable.CircleProgress_progress, 0);

            string text = null;
            text = attributes.GetString(Resource.Styleable.CircleProgress_progress_prefix);
            if (!string.IsNullOrEmpty(text))
            {
                PrefixText = text;
            }
            text = attributes.GetString(Resource.Styleable.CircleProgress_progress_suffix);
            if (!string.IsNullOrEmpty(text))
            {
                SuffixText = text;
            }
        }

        private void InitPainters()
        {
            _textPaint = new TextPaint
            {
                Color = _textColor.ToColor(),
                TextSize = _textSize,
                AntiAlias = true
            };
            _paint.AntiAlias = true;
        }

        /// <summary>
        /// Rebuilding _textPaint here is what lets TextColor and TextSize changes reach the
        /// drawing.
        /// </summary>
        public override void Invalidate()
        {
            InitPainters();
            base.Invalidate();
        }

        public int Max
        {
            get => _max;
            set
            {
                // Zero or negative values are ignored and the previous maximum is kept.
                if (value > 0)
                {
                    _max = value;
                    Invalidate();
                }
            }
        }

        public int Progress
        {
            get => _progress;

            set
            {
                _progress = value;
                // Values above Max wrap by remainder: with Max 100, 250 becomes 50 while 100 stays
                // 100.
                if (_progress > Max)
                {
                    _progress %= Max;
                }
                Invalidate();
            }
        }

        public string PrefixText
        {
            get => _prefixText;

            set
            {
                _prefixText = value;
                Invalidate();
            }
        }

        public string SuffixText
        {
            get => _suffixText;

            set
            {
                _suffixText = value;
                Invalidate();
            }
        }

        public float TextSize
        {
            get => _textSize;

            set
            {
                _textSize = value;
                Invalidate();
            }
        }

        public int TextColor
        {
            get => _textColor;

            set
            {
                _textColor = value;
                Invalidate();
            }
        }

        public int FinishedColor
        {
            get => _finishedColor;

            set
            {
                _finishedColor = value;
                Invalidate();
            }
        }

        public int UnfinishedColor
        {
            get => _unfinishedColor;

            set
            {
                _unfinishedColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// With the default prefix and suffix, Progress 42 reads "42%"; the number is Progress
        /// itself, not scaled by Max.
        /// </summary>
        public string DrawText => $"{PrefixText}{Progress}{SuffixText}";
        
        protected override int SuggestedMinimumHeight => _minSize;

        protected override int SuggestedMinimumWidth => _minSize;

        public bool IsDrawText
        {
            get => _isDrawText;
            set
            {
                _isDrawText = value;
                Invalidate();
            }
        }

        public float ProgressPercentage
        {
            // A fraction, not a percent: Progress 25 with Max 200 gives 0.125.
            get => (float)Progress / Max;
        }

        protected override void OnMeasure(
            int widthMeasureSpec, int heightMeasureSpec)
        {
            // The arc bounds span the full given sizes, so a non-square view draws an ellipse.
            _rectF.Set(0, 0, MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
            
            SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);
        }

        protected override void OnDraw(Canvas canvas)
        {
            // deg is the angle from the circle's bottom to where the fill line meets the edge. For
            // a 200-pixel square at 50 of 100, fillHeight is 100 and radius is 100, so acos(0)
            // gives 90; empty gives 0 and full gives 180.
            float fillHeight = (float)Progress / Max * Height;
            float circleRadius = (float)Width / 2;
            float deg = (float)(Math.Acos((circleRadius - fillHeight) / circleRadius) * 180 / Math.PI);

            // Arc angles start at 3 o'clock and run clockwise, so 90 is the bottom. This sweep
            // skips the bottom wedge, and at deg 90 it covers 180 to 360, the top half.
            var startAngle = 90 + deg;
            var sweepAngle = 360 - deg * 2;
            _paint.Color = UnfinishedColor.ToColor();
            canvas.DrawArc(_rectF, startAngle, sweepAngle, false, _paint);

            // The filled segment is drawn centred on 270, the top, and the half turn about the
            // centre then moves it to the bottom. Restore keeps the rotation off the text.
            canvas.Save();
            canvas.Rotate(180, Width / 2, Height / 2);
            _paint.Color = FinishedColor.ToColor();
            canvas.DrawArc(_rectF, 270 - deg, deg * 2, false, _paint);
            canvas.Restore();


            if (IsDrawText && !string.IsNullOrEmpty(DrawText))
            {
                // Ascent is negative, so ascent -30 and descent 8 sum to -22. That places the
                // baseline 11 pixels below centre, which centres the glyphs vertically.
                var textHeight = _textPaint.Descent() + _textPaint.Ascent();
                canvas.DrawText(DrawText, (Width - _textPaint.MeasureText(DrawText)) / 2.0f, (Height - textHeight) / 2.0f, _textPaint);
            }
        }

        protected override IParcelable OnSaveInstanceState()
        {
            var bundle = new Bundle();
            // Base state is nested under its own key so the restore can hand it back to View
            // unchanged.
            bundle.PutParcelable(INSTANCE_STATE, base.OnSaveInstanceState());
            bundle.PutInt(INSTANCE_TEXT_COLOR, TextColor);
            bundle.PutFloat(INSTANCE_TEXT_SIZE, TextSize);
            bundle.PutBoolean(INSTANCE_IS_DRAW_TEXT, IsDrawText);
            bundle.PutInt(INSTANCE_FINISHED_STROKE_COLOR, FinishedColor);
            bundle.PutInt(INSTANCE_UNFINISHED_STROKE_COLOR, UnfinishedColor);
            bundle.PutInt(INSTANCE_MAX, Max);
            bundle.PutInt(INSTANCE_PROGRESS, Progress);
            bundle.PutString(INSTANCE_SUFFIX, SuffixText);
            bundle.PutString(INSTANCE_PREFIX, PrefixText);
            return bundle;
        }

        protected override void OnRestoreInstanceState(IParcelable state)
        {
            if (state is Bundle bundle)
            {
                TextColor = bundle.GetInt(INSTANCE_TEXT_COLOR);
                TextSize = bundle.GetFloat(INSTANCE_TEXT_SIZE);
                FinishedColor = bundle.GetInt(INSTANCE_FINISHED_STROKE_COLOR);
                UnfinishedColor = bundle.GetInt(INSTANCE_UNFINISHED_STROKE_COLOR);
                IsDrawText = bundle.GetBoolean(INSTANCE_IS_DRAW_TEXT);
                InitPainters();
                // Max is restored before Progress so the saved progress wraps against the saved
                // maximum.
                Max = bundle.GetInt(INSTANCE_MAX);
                Progress = bundle.GetInt(INSTANCE_PROGRESS);
                PrefixText = bundle.GetString(INSTANCE_PREFIX);
                SuffixText = bundle.GetString(INSTANCE_SUFFIX);

                if (bundle.GetParcelable(INSTANCE_STATE) is IParcelable superState)
                {
                    base.OnRestoreInstanceState(superState);
                }

                return;
            }

            // Anything other than a Bundle goes to the base class untouched.
            base.OnRestoreInstanceState(state);
        }
    }
}
