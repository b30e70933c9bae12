using UnityEngine;
using System.Text;
using System.Collections.Generic;

/**
 * Utilities.
 */
public class KitUtil
{
	// Convert string to bytes.
	public static byte[] stringToBytes(string str_)
	{
		// Empty input gives null rather than an empty array, while bytesToString turns null into
		// an empty string, so a round trip of "" comes back as "".
		if (string.IsNullOrEmpty(str_)) return null;

		return Encoding.UTF8.GetBytes(str_);
	}

	// Convert bytes to string.
	public static string bytesToString(byte[] bytes_)
	{
		if (bytes_ == null) 
		{
			return string.Empty;
		}

		return Encoding.UTF8.GetString(bytes_);
	}

	// Debug dictionary.
	public static void debug_printDictionary(Dictionary<string, string> dict_)
	{
		foreach (KeyValuePair<string, string> pair in dict_)
		{
			KitDebugInfo.d(string.Empty + pair.Key + ", " + pair.Value);
		}
	}

	// Get currency code formatted.
	public static string getCurrencyCodeFormatted(string code_)
	{
		if (code_ == "USD")
		{
			return "$";
		}

		return code_;
	}

	// Remove spaces from string.
	public static string removeSpaces(string str_)
	{
		// Trim and then Replace drop only the ordinary space character; tabs inside the string
		// stay. Null input is not accepted.
		string new_str = str_.Trim();
		new_str = new_str.Replace(" ", string.Empty);
		return new_str;
	}

	// Remove non-numbers from string.
	public static string removeNonNumbers(string str_)
	{
		// Keeps digits, '.' and ','. A comma with exactly two characters after it is read as a
		// decimal separator; every other comma is treated as a thousands separator and removed.
		if (string.IsNullOrEmpty(str_)) return string.Empty;

		int i, len;
		string new_str = string.Empty;

		for (len = str_.Length, i = 0; i < len; ++i)
		{
			if (canFormNumber(str_[i]))
			{
				new_str += str_[i];
			}
		}

		if (string.IsNullOrEmpty(new_str)) 
		{
			return new_str;
		}

		new_str = new_str.Replace(" ", string.Empty);

		// IndexOf finds only the first comma. For example "1,99" gives 1 + 3 == 4, so it becomes
		// "1.99", while "1,234" becomes "1234".
		int comma_pos = new_str.IndexOf(',');
		if (comma_pos + 3 == new_str.Length)
		{
			new_str = new_str.Replace(",", ".");
		}

		// Any commas still left at this point are thousands separators.
		new_str = new_str.Replace(",", string.Empty);
		return new_str;
	}

	// Indicate if char forms number.
	public static bool canFormNumber(char c_)
	{
		if ((c_ == '0') ||
		    (c_ == '1') ||
		    (c_ == '2') ||
		    (c_ == '3') ||
		    (c_ == '4') ||
		    (c_ == '5') ||
		    (c_ == '6') ||
		    (c_ == '7') ||
		    (c_ == '8') ||
		    (c_ == '9') ||
		    (c_ == '.') ||
		    (c_ == ','))
		{
			return true;
		}

		return false;
	}

	// Animate object scale smoothly.
	public static void animateScale(GameObject obj_, float scale_end_, float duration_, bool animate_)
	{
		if (animate_)
		{
			// LeanTween applies the same factor on all three axes with a quart ease. With animate_
			// false the final scale is set at once.
			LTDescr ltd = LeanTween.scale(obj_,
			                              new Vector3(scale_end_, scale_end_, scale_end_),
			                              duration_);
			ltd.setEase(LeanTweenType.easeInOutQuart);
		}
		else
		{
			obj_.transform.localScale = new Vector3(scale_end_, scale_end_, scale_end_);
		}
	}

	// Set current value smoothly to target.
	public static void setSmoothly(ref Vector3 v_, Vector3 to_, float k_)
	{
		v_ += (to_ - v_) * k_;
	}

	// Convert degrees to radians.
	public static float getRadians(float deg_)
	{
		return deg_ * Mathf.PI / 180f;
	}

	// Convert radians to degrees.
	public static float getDegrees(float rad_)
	{
		return rad_ * 180f / Mathf.PI;
	}

	// Open URL.
	public static void openURL(string url_)
	{
		// Print debug information.
		KitDebugInfo.d("KitUtil.openURL: [" + url_ + "]");
		
		// Terminate if no url provided.
		if (string.IsNullOrEmpty(url_)) return;
		
		// Show URL in WWW web viewer.
		Application.OpenURL(url_);
	}

	// Remove all chars, except numeric ones.
	public static string removeAllCharsExceptNumeric(string str_)
	{
		if (string.IsNullOrEmpty(str_)) return string.Empty;

		string new_str = string.Empty;
		int i, len;

		for (i = 0, len = str_.Length; i < len; ++i)
		{
			char c = str_[i];

			if (c == '0' ||
			    c == '1' ||
			    c == '2' ||
			    c == '3' ||
			    c == '4' ||
			    c == '5' ||
			    c == '6' ||
			    c == '7' ||
			    c == '8' ||
			    c == '9' ||
			    c == '.' ||
			    c == ',')
			{
				new_str += c;
			}
		}

		return new_str;
	}

	// Sum string prices.
	public static float sumStringPrices(string[] p_)
	{
		// If any single entry cannot be parsed, the whole sum is 0, not a partial total.
		if (p_ == null) return 0;
		if (p_.Length == 0) return 0;

		int i;
		float sum = 0;
		float v;
		string p_string;

		for (i = 0; i < p_.Length; ++i)
		{
			p_string = removeAllCharsExceptNumeric(p_[i]);
			v = 0;
			// float.TryParse uses the current culture, so whether '.' or ',' counts as the decimal
			// mark depends on the device.
			if (!getFloatValuesFromString(ref v, p_string))
			{
				return 0;
			}
			sum += v;
		}

		return sum;
	}

	public static bool getFloatValuesFromString(ref float value_float_, string str_)
	{
		return float.TryParse(str_, out value_float_);
	}

	public static bool getFloatValuesFromString(ref float[] values_float_, string str_, char separator_)
	{
		if (string.IsNullOrEmpty(str_)) return false;
		if (str_.Length == 0) return false;

		string[] values_str = str_.Split(separator_);
		if (values_str == null || values_str.Length == 0) return false;

		// The array is replaced before parsing, so on failure the caller gets a partly filled
		// array along with false.
		values_float_ = new float[values_str.Length];

		for (int i = 0; i < values_str.Length; ++i)
		{
			// NOTE:
			// We move "Trim()" here because in more recent Unity versions,
			// Split() was returning bugged things.
			values_str[i] = values_str[i].Trim();

			if (!float.TryParse(values_str[i], out values_float_[i]))
			{
				return false;
			}
		}

		return true;
	}

	// Get time const formatted: [mm::ss::dd]
	public static string getTimeFormattedMinSecDec(float time_, bool sec_decimal_ = true)
	{
		string mm = string.Empty;
		string ss = string.Empty;
		string dd = string.Empty;

		if (time_ < 0)
		{
			time_ = 0;
		}

		// Minutes.
		float m = (int) (time_ / 60);

		// Seconds.
		float s = (int) (time_ - m * 60);

		// Decimals.
		float d = time_ - (int) time_;

		// Setup minutes.
		mm = m.ToString("00");

		// Setup seconds.
		ss = s.ToString("00");

		// Setup decimals.
		dd = d.ToString(".00");
		// A fraction near 1, such as 0.999, rounds to "1.00". That would print a carried second,
		// so it is shown as ".00" instead.
		if (dd.Length > 3)
		{
			dd = ".00";
		}

		// Format. Consideration added for additional decimals.
		if (sec_decimal_) // Enable decimals.
		{
			return mm + ":" + ss + dd;
		}
		else // Disable decimals.
		{
			return mm + ":" + ss;
		}
	}

	// Get time const formatted: [hh::mm::ss]
	public static string getTimeFormattedHourMinSec(float time_)
	{
		string hh = string.Empty;
		string mm = string.Empty;

		if (time_ < 0)
		{
			time_ = 0;
		}

		// Hour.
		float h = (int) (time_ / 3600);

		// Minutes.
		float m = (int) ((time_ - h * 3600) / 60);

		// Seconds.
		float s = (int) (time_ - m * 60 - h * 3600);

		if (h > 0) // 1h 02m 03s
		{
			hh = h.ToString() + "h ";
			mm = m.ToString("00") + "m ";
		}
		else // 2m 03s
		{
			mm = m.ToString() + "m ";
		}

		return hh + mm + s.ToString("00") + "s";
	}

	// Interpolate value between min_ and max_.
	public static float interpolate(float dst_min_, float dst_max_, float src_min_, float src_max_, float src_)
	{
		if (src_min_ == src_max_)
		{
			return dst_min_;
		}

		// Get tag between 0 and 1.
		float t;
		if (src_ < src_min_)
		{
			t = 0;
		}
		else
		if (src_ > src_max_)
		{
			t = 1;
		}
		else
		{
			t = (src_ - src_min_) / (src_max_ - src_min_);
		}

		// Get new container value.
		float r = dst_min_ + t * (dst_max_ - dst_min_);

		return r;
	}

	// Interpolate value between min_ and max_ with smothing inside range.
	public static float interpolate(
	                                float dst_min_, float dst_max_,
	                                float src_min_, float src_max_, float src_,
	                                float amp1_, float amp2_)
	{
		float rtag1 = 0.333333f;
		float rtag2 = 0.666666f;

		if (src_ < src_min_)
		{
			return dst_min_;
		}
		else
		if (src_ > src_max_)
		{
			return dst_max_;
		}

		// Get tag between 0 and 1.
		float tag = (src_ - src_min_) / (src_max_ - src_min_);

		// Interpolate.
		float from, to;

		if (tag < rtag1)
		{
			tag = interpolate(0, 1, 0, rtag1, tag);
			from = dst_min_;
			to = dst_min_ + (dst_max_ - dst_min_) * rtag1 * amp1_;
		}
		else
		if (tag < rtag2)
		{
			tag = interpolate(0, 1, rtag1, rtag2, tag);
			from = dst_min_ + (dst_max_ - dst_min_) * rtag1 * amp1_;
			to = dst_min_ + (dst_max_ - dst_min_) * rtag2 * amp2_;
		}
		else
		{
			tag = interpolate(0, 1, rtag2, 1, tag);
			from = dst_min_ + (dst_max_ - dst_min_) * rtag2 * amp2_;
			to = dst_max_;
		}

		// Get new container value.
		float r = from + tag * (to - from);

		return r;
	}
	
	// Round value.
	public static int roundModulo(float value_, int roundness_)
	{
		// Truncates toward zero to a multiple of roundness_. For example 137 with 10 gives 130,
		// and -137 gives -130.
		int r = (int) (value_ / roundness_);
		r *= roundness_;
		return r;
	}

	// Set thight requested frames per second.
	public static void setTargetFPS(int target_fps_)
	{
		Application.targetFrameRate = target_fps_;
	}

	// Clean up memory.
	public static void cleanUpMemory()
	{
		KitDebugInfo.d("Util.cleanUpMemory()");

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	// Capitalize first character, lower all the others.
	public static string capitalizeString(string text_)
	{
		if (string.IsNullOrEmpty(text_)) 
		{
			return string.Empty;
		}
		
		// First, we need to lower all characters, because all the letters,
		// except first one, are set to uppercase.
		text_ = text_.ToLower();
		
		return char.ToUpper(text_[0]) + text_.Substring(1);
	}

	// Set sprite and update size according to it.
	// NOTE:
	// Adjusting size every time a sprite is changed is just a
	// workaround requested by other coders.
	public static void setImageSpriteWithSize(UnityEngine.UI.Image image_,
	                                          Sprite sprite_,
	                                          float size_factor_)
	{
		image_.sprite = sprite_;

		// The size follows the sprite's pixel rect times size_factor_, so sprite_ must not be
		// null.
		image_.rectTransform.sizeDelta = new Vector2(sprite_.rect.width * size_factor_,
		                                             sprite_.rect.height * size_factor_);
	}

	// Convert color to hex.
	public static string colorToHex(Color col_)
	{
		// Alpha is dropped, and channels are truncated rather than rounded. For example 0.5 gives
		// 127, written "7F".
		return string.Format("#{0:X2}{1:X2}{2:X2}", 
		                     (int) (col_.r * 255),
		                     (int) (col_.g * 255),
		                     (int) (col_.b * 255));
	}

	// Deactivate children.
	public static void deactivateChildren(GameObject obj_)
	{
		if (obj_ == null) return;
		var trans = obj_.GetComponent<RectTransform>();
		if (trans == null) return;

		foreach (RectTransform child in trans)
		{
			child.gameObject.SetActive(false);
		}
	}

	// Arrange UI children of a container.
	public static void arrangeChildren(RectTransform container_, 
	                                   float center_x_,
	                                   float center_y_,
	                                   float radius_x_,
	                                   float radius_y_,
	                                   float cone_angle_deg_,
	                                   bool cone_up_,
	                                   int index_start_, int index_end_,
	                                   float spacing_x_ = 0f, float spacing_y_ = 0f,
	                                   int hide_from_index_ = -1,
	                                   bool left_to_right_ = true)
	{
		// Get total...
		int t = index_end_ - index_start_;

		// Convert to radians.
		float cone_angle_rad = getRadians(cone_angle_deg_);

		if (t < 1)
		{
			return;
		}
		else
		if (t == 1)
		{
			spacing_y_ = 0;
		}
		else
		{
			// spacing_y_ is reused as the angle step in radians. For example a 30 degree cone over
			// t = 2 gives steps of about 0.52 rad, placing children at 120, 90 and 60 degrees.
			spacing_y_ = -2 * cone_angle_rad / t;
			if (!cone_up_)
			{
				spacing_y_ *= -1;
			}
		}

		// Declare variables.
		float angle_rad;
		float px, py;
		int k = 0;

		// Set initial angle.
		if (cone_up_)
		{
			// Upper.
			if (left_to_right_)
			{
				// The arc starts on the side opposite the walking direction: straight up is PI/2
				// and straight down is 3PI/2.
				angle_rad = (0.5f * Mathf.PI) + cone_angle_rad;
			}
			else
			{
				angle_rad = (0.5f * Mathf.PI) - cone_angle_rad;			
			}
		}
		else
		{
			// Bottom.
			if (left_to_right_)
			{
				angle_rad = (1.5f * Mathf.PI) - cone_angle_rad;
			}
			else
			{
				angle_rad = (1.5f * Mathf.PI) + cone_angle_rad;
			}
		}

		foreach (RectTransform child in container_)
		{
			// Positioning applies only inside the index range, but every child's visibility is set
			// below.
			if (k >= index_start_ && k <= index_end_)
			{
				// Calculate position.
				px = center_x_ + radius_x_ * Mathf.Cos(angle_rad);
				py = center_y_ + radius_y_ * Mathf.Sin(angle_rad);
				
				// Apply position.
				child.localPosition = new Vector3(px, py, 0);
				
				// Advance angle.
				if (left_to_right_)
				{
					angle_rad += spacing_y_;
				}
				else
				{
					angle_rad -= spacing_y_;
				}
			}

			// NOTE:
			// This one was aimed to just "enableColors" an amount
			// of objects, rather than a specific range.
			if (hide_from_index_ == -1)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(k < hide_from_index_);
			}
			
			++k;
		}
	}

	// Arrange UI children of a container.
	// NOTE: Used by upgrade levels.
	public static void arrangeChildren(RectTransform container_, 
	                                   float center_x_,
	                                   float center_y_,
	                                   int index_start_, int index_end_,
	                                   float spacing_x_, float spacing_y_,
	                                   int hide_from_index_,
	                                   bool left_to_right_,
	                                   bool align_center_)
	{
		int k;

		// Autocalculate spacing.
		if (spacing_x_ < 0)
		{
			Rect r = container_.rect;
			spacing_x_ = r.width / (index_end_ - index_start_ + 1);
		}

		// New condition.
		if (spacing_y_ < 0)
		{
			spacing_y_ = container_.rect.height / (index_end_ - index_start_ + 1);
		}
		
		// Get total...
		int t = index_end_ - index_start_;

		// Init first offset pos.
		float ox;
		float oy;

		// Set align type.
		if (align_center_)
		{
			// Align center.
			if (left_to_right_)
			{
				// Centred rows start half the span back. With t = 3 and spacing 100, x runs -150,
				// -50, 50, 150.
				ox = -t * spacing_x_ * 0.5f;
			}
			else
			{
				ox = +t * spacing_x_ * 0.5f;
			}
		}
		else
		{
			// Align left or right.
			ox = 0;
		}

		// y starts half the span above the centre and steps downward, so a positive spacing_y_
		// gives a column centred vertically.
		oy = t * spacing_y_ * 0.5f;

		// Arrange children of row.
		k = 0;
		foreach (RectTransform child in container_)
		{
			if (k >= index_start_ && k <= index_end_)
			{
				// Calculate position.
				child.localPosition = new Vector3(ox + center_x_, oy + center_y_, 0);
				
				// Advance position.
				if (left_to_right_)
				{
					ox += spacing_x_;
				}
				else
				{
					ox -= spacing_x_;
				}

				oy -= spacing_y_;
			}
			
			// NOTE:
			// This one was aimed to just "enableColors" an amount
			// of objects, rather than a specific range.
			if (hide_from_index_ == -1)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(k < hide_from_index_);
			}
			
			++k;
		}
	}

	// Set size of UI children of a container.
	public static void setSizeChildren(RectTransform container_, float width_, float height_)
	{
		foreach (RectTransform child in container_)
		{
			child.sizeDelta = new Vector2(width_, height_);
		}
	}

	// Enable rank bars following sprites.
	public static void enableRankBars(bool[] on_off_,
	                                  RectTransform container_,
	                                  Sprite sprite_on_,
	                                  Sprite sprite_off_)
	{
		// on_off_ needs an entry for every child of container_, and each child needs an Image.
		int k = 0;
		UnityEngine.UI.Image img;

		foreach (RectTransform child in container_)
		{
			// Get image.
			img = child.GetComponent<UnityEngine.UI.Image>();

			// Change sprite.
			if (on_off_[k])
			{
				img.sprite = sprite_on_;
			}
			else
			{
				img.sprite = sprite_off_;
			}

			++k;
		}
	}

	// Enable rank bars.
	public static void enableRankBars(int index_min_, int index_max_, 
	                                  int index_start_, int index_end_,
	                                  RectTransform container_,
	                                  Sprite sprite_inside_indices_,
	                                  Sprite sprite_outside_indices_)
	{
		int k = 0;
		UnityEngine.UI.Image img;

		foreach (RectTransform child in container_)
		{
			// Get image.
			img = child.GetComponent<UnityEngine.UI.Image>();

			// Change sprite.
			// NOTE: It should be safe to avoid indices check if
			// there is always at least one sprite to be set at
			// least on every correct index.
			if (k >= index_min_ && k <= index_max_)
			{
				if (k >= index_start_ && k <= index_end_)
				{
					if (sprite_inside_indices_ != null)
					{
						img.sprite = sprite_inside_indices_;
						img.enabled = true;
					}
					else
					{
						img.enabled = false;
					}
				}
				else
				{
					if (sprite_outside_indices_ != null)
					{
						img.sprite = sprite_outside_indices_;
						img.enabled = true;
					}
					else
					{
						img.enabled = false;
					}
				}
			}

			++k;
		}
	}

	// Enable enhancements.
	public static void enableEnhancements(GameObject obj_, bool enable_)
	{
		Gradient grad = obj_.GetComponent<Gradient>();
		if (grad != null)
		{
			grad.enabled = enable_;
		}

		UnityEngine.UI.Shadow shad = obj_.GetComponent<UnityEngine.UI.Shadow>();
		if (shad != null)
		{
			shad.enabled = enable_;
		}

		UnityEngine.UI.Outline outl = obj_.GetComponent<UnityEngine.UI.Outline>();
		if (outl != null)
		{
			outl.enabled = enable_;
		}
	}

	/// <summary>
	/// Only the Outline's alpha is changed; its RGB values and any Shadow are left untouched.
	/// </summary>
	public static void overrideOutlineShadowAlpha(GameObject obj_, float alpha_)
	{
		UnityEngine.UI.Outline outl = obj_.GetComponent<UnityEngine.UI.Outline>();
		if (outl == null) return;
		outl.effectColor = new Color(outl.effectColor.r,
		                             outl.effectColor.g,
		                             outl.effectColor.b,
		                             alpha_);
	}

	// Enhance.
	public static void enhance(GameObject obj_, bool gradient_, bool shadow_, bool outline_, Color col_, bool color_ = true, float factor_ = 1f)
	{
		if (obj_ == null)
		{
			KitDebugInfo.e("null");
			return;
		}
		
		if (gradient_)
		{
			Gradient grad = obj_.GetComponent<Gradient>();
			if (grad == null)
			{
				grad = obj_.AddComponent<Gradient>();
			}
			
			grad.setColorsTopBottom(KitDefines.mEnhanceTextColorGradient1,
			                        KitDefines.mEnhanceTextColorGradient2);
		}
		
		if (shadow_)
		{
			UnityEngine.UI.Shadow s = obj_.GetComponent<UnityEngine.UI.Shadow>();
			if (s == null)
			{
				s = obj_.AddComponent<UnityEngine.UI.Shadow>();
			}
			
			s.effectColor = KitDefines.mEnhanceTextShadowColor;
			s.effectDistance = KitDefines.mEnhanceTextShadowDistance * factor_;
		}
		
		if (outline_)
		{
			UnityEngine.UI.Outline o = obj_.GetComponent<UnityEngine.UI.Outline>();
			if (o == null)
			{
				o = obj_.AddComponent<UnityEngine.UI.Outline>();
			}
			
			o.effectColor = KitDefines.mEnhanceTextOutlineColor;
			o.effectDistance = KitDefines.mEnhanceTextOutlineDistance * factor_;
		}

		if (color_)
		{
			UnityEngine.UI.Text txt = obj_.GetComponent<UnityEngine.UI.Text>();
			if (txt != null)
			{
				txt.color = col_;
			}
		}
	}

	// Draw arrow.
	public static void drawArrow(Vector3 p1_, Vector3 p2_, Color col_, float head_size_)
	{
		// The head lines start at p2_ and point back toward p1_, spread along world Y.
		// Debug.DrawLine shows them only in the Scene view or with gizmos on.
		Vector3 arrowDirection = p1_ - p2_;
		arrowDirection.Normalize();
		Vector3 arrowBaseDirection = arrowDirection * head_size_;
		Vector3 sideDirection = new Vector3(0, head_size_, 0);
		Debug.DrawLine(p1_, p2_, col_);
		Debug.DrawLine(p2_, p2_ + arrowBaseDirection + sideDirection, col_);
		Debug.DrawLine(p2_, p2_ + arrowBaseDirection - sideDirection, col_);
	}

	public static bool getValueFromString(string string_value_, ref float converted_value_)
	{
		if (string.IsNullOrEmpty(string_value_)) return false;
		return float.TryParse(string_value_, out converted_value_);
	}

	public static bool getValueFromString(string string_value_, ref int converted_value_)
	{
		if (string.IsNullOrEmpty(string_value_)) return false;
		return int.TryParse(string_value_, out converted_value_);
	}

	// Convert absolute value min..max to factor 0..1.
	public static float get01Abs(float min_, float max_, float v_)
	{
		// Uses the magnitude of v_. For example -5 with a range of 0..10 gives 0.5.
		v_ = Mathf.Abs(v_);

		if (v_ < min_) return 0;
		if (v_ > max_) return 1;
		return (v_ - min_) / (max_ - min_);
	}

	// Convert value min..max to factor 0..1.
	public static float get01(float min_, float max_, float v_)
	{
		if (v_ < min_) return 0;
		if (v_ > max_) return 1;
		return (v_ - min_) / (max_ - min_);
	}

	// Get sign.
	// NOTE: This function works completely different than Mathf.Sign().
	// Using Mathf.Sign will produce different results on different
	// platforms, while using this function we avoid surprises
	// related with floating errors or other stuff.
	// -1  ->  neg
	//  0  ->  zero
	//  1  -> plus
	public static int getSign(float f_)
	{
		// NaN fails both comparisons and returns 0.
		if (f_ < 0) return -1;
		if (f_ > 0) return 1;
		return 0;
	}

	// Get number formatted plus "+sign" if positive.
	public static string getNumberFormattedPlus(int n_)
	{
		if (n_ > 0)
		{
			return "+" + getNumberFormatted(n_);
		}
		return getNumberFormatted(n_);
	}

	// Get number formatted.
	public static string getNumberFormatted(int n_)
	{
		// Convert number to string.
		string nstr = n_.ToString();

		// Keep the sign apart from the digits.
		string sign = string.Empty;
		if (nstr.StartsWith("-"))
		{
			sign = "-";
			nstr = nstr.Substring(1);
		}

		// Get length of this number string.
		int len = nstr.Length;

		// If it has less than 4 digits, return it straightly.
		if (len < 4)
		{
			return sign + nstr;
		}
		
		string other_str = string.Empty;
		string add_str;

		bool first_patch = true;

		int first = len - 3;

		for (; first > 0; first -= 3)
		{
			add_str = nstr.Substring(first, 3);

			if (first_patch)
			{
				first_patch = false;
				other_str = add_str;
			}
			else
			{
				other_str = add_str + "," + other_str;
			}
		}

		// After the loop, first is between -2 and 0. Adding 3 gives the length of the leading
		// group of 1 to 3 digits.
		first += 3;
		if (first > 0)
		{
			add_str = nstr.Substring(0, first);
			other_str = add_str + "," + other_str;
		}

		return sign + other_str;
	}
}
